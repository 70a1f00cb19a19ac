/*
 * A car mark with its name and a count of advices. AdviceRepository adds one to AdviceCount for
 * each advice it stores, so the count is kept up by code rather than computed from the advices.
 */
namespace AutoSearchModel { 
    public class AutoMark
    {
        private int _iD;
        private string name;
        private int _adviceCount;

        public int ID
        {
            get { return _iD; }
            set { _iD = value; }
        }

        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
            }
        }

        public int AdviceCount
        {
            get
            {
                return _adviceCount;
            }

            set
            {
                this._adviceCount = value;
            }
        }
    }
}
