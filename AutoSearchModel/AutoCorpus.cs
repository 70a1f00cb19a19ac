/*
 * A car body type, such as a sedan or coupe; FillDb seeds the names and the database assigns the
 * ID.
 */
namespace AutoSearchModel { 
    public class AutoCorpus
    {
        private int _iD;
        private string _name;

        public int ID
        {
            get { return _iD; }
            set { _iD = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
    }
}
