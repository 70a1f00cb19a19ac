/*
 * A car model that belongs to one mark through Mark. GetByMark filters on Mark.ID, and
 * AutoModelRepository.Create replaces Mark with the stored row by ID before saving.
 */
namespace AutoSearchModel { 
    public class AutoModel
    {
        private AutoMark mark;
        private int _iD;
        private string name;

        public AutoMark Mark
        {
            get
            {
                return this.mark;
            }

            set
            {
                this.mark = value;
            }
        }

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
    }
}
