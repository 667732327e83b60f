/*
 * Members are lowercase, so ToString yields bare extension text such as mp3.
 */
namespace EvroTro.Enums
{
    public enum StoredFileTypesExtention
    {
        png,
        jpg,
        mp3,
        ogg
    }
}
