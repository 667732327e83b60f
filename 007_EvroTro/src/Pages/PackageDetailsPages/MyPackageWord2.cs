/*
 * Holds one word entry for the package detail screen as a read-only value. The constructor stores
 * the id, title, star count, image and a flag saying whether the stars should show, and the
 * getters only read them back.
 */
using EvroTro.Services.Data.Models;
using Xamarin.Forms;

namespace EvroTro.Pages.PackageDetailsPages
{
    public class MyPackageWord2
    {
        private readonly int _id;
        private readonly string _title;
        private readonly StarCount _starCount;
        private readonly ImageSource _packageDetailWordImage;
        private readonly bool _isStarCountVisible;

        /// <summary>
        /// Arguments are stored exactly as given, with no checks, so a null title or image stays
        /// null for every reader.
        /// </summary>
        public MyPackageWord2(int id, string title, StarCount starCount, ImageSource packageDetailWordImage, bool isStarCountVisible)
        {
            _id = id;
            _title = title;
            _starCount = starCount;
            _packageDetailWordImage = packageDetailWordImage;
            _isStarCountVisible = isStarCountVisible;
        }

        public int Id
        {
            get { return _id; }
        }

        public string Title
        {
            get { return _title; }
        }

        public StarCount StarCount
        {
            get { return _starCount; }
        }

        public ImageSource PackageDetailWordImage
        {
            get { return _packageDetailWordImage; }
        }

        public bool IsStarCountVisible
        {
            get { return _isStarCountVisible; }
        }
    }
}
