/*
 * An image with its source string; an advice links one as its main image, and its details link a
 * list.
 */
namespace AutoSearchModel
{
    public class AutoImage
    {
        private int _iD;
        private string _src;

        public int ID
        {
            get { return _iD; }
            set { _iD = value; }
        }

        public string Src
        {
            get { return _src; }
            set { _src = value; }
        }
    }
}
