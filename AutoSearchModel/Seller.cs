/*
 * Contact record of a seller, with name, email and phone, stored through the Sellers set of
 * AutoSearchDbContext. No advice property refers to a seller; each advice's details keep their own
 * owner phone and email instead.
 */
namespace AutoSearchModel { 
    public class Seller //продавец
    {        
        private int _iD;
        private string email;
        private string tel;
        private string _name;

        public int ID
        {
            get { return _iD; }
            set { _iD = value; }
        }

        public string Email
        {
            get
            {
                return this.email;
            }

            set
            {
                this.email = value;
            }
        }

        public string Tel
        {
            get
            {
                return this.tel;
            }

            set
            {
                this.tel = value;
            }
        }

        public string Name
        {
            get
            {
                return this._name;
            }

            set
            {
                this._name = value;
            }
        }
    }
}
