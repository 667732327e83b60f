namespace EvroTro.Services.Data
{
    using EvroTro.Services.Data.Models;
    using LiteDB;
    using static Core.DbConstants;

    public partial class DbVersionUpdate : BaseLiteDbData, IDbVersionUpdate
    {
    }
}
