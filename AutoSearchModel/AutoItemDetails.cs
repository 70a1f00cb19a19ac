/*
 * Holds the free-form part of an advice: owner phone and email, color, text and a list of extra
 * images. The list is created empty in the constructor. Callers can add to it at once, and EF can
 * fill it when AdviceRepository.Details loads the collection.
 */
using System.Collections.Generic;

namespace AutoSearchModel { 
    public class AutoItemDetails
    {
        private int _iD;
        private string ownerTel;
        private string ownerEmail;
        private string color;
        private string text;
        private IList<AutoImage> imgs;


        public AutoItemDetails()
        {
            // Starts with an empty list so Images is never null for new objects, and adding the
            // first image needs no null check.
            Images = new List<AutoImage>();
        }
        
        public int ID
        {
            get { return _iD; }
            set { _iD = value; }
        }

        public string OwherTel
        {
            get
            {
                return this.ownerTel;
            }

            set
            {
                this.ownerTel = value;
            }
        }

        public string OwnerEmail
        {
            get
            {
                return this.ownerEmail;
            }

            set
            {
                this.ownerEmail = value;
            }
        }

        public string Color
        {
            get
            {
                return this.color;
            }

            set
            {
                this.color = value;
            }
        }

        public string Text
        {
            get
            {
                return this.text;
            }

            set
            {
                this.text = value;
            }
        }

        public IList<AutoImage> Images
        {
            get
            {
                return this.imgs;
            }

            // Only code in this assembly, including EF, can replace the list; outside callers can
            // change its contents but not swap it.
            internal set
            {
                this.imgs = value;
            }
        }
    }
}
