/*
 * A response envelope with status and error text, an untyped payload, paging counts and a return
 * message. Each value is stored as a plain field-backed property with no checks.
 */
namespace EvroTro.Services.Auth.Models
{
    public class ResponseModel
    {
        private string _status;

        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }
        private string _error;

        public string Error
        {
            get { return _error; }
            set { _error = value; }
        }
        private object _data;

        /// <summary>
        /// Data is typed as object, so callers must cast it or convert it to read its contents.
        /// </summary>
        public object Data
        {
            get { return _data; }
            set { _data = value; }
        }
        private int _totalPages;

        /// <summary>
        /// TotalPages, TotalRows and PageSize all read 0 when the response did not set them.
        /// </summary>
        public int TotalPages
        {
            get { return _totalPages; }
            set { _totalPages = value; }
        }
        private int _totalRows;

        public int TotalRows
        {
            get { return _totalRows; }
            set { _totalRows = value; }
        }
        private int _pageSize;

        public int PageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; }
        }
        private string _returnMessage;

        public string ReturnMessage
        {
            get { return _returnMessage; }
            set { _returnMessage = value; }
        }

    }
}
