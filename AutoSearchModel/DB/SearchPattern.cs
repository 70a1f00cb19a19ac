/*
 * Holds the search criteria for AdviceRepository.Find, which filters advices by model or mark,
 * then by year, price and mileage ranges. Find adjusts YearTo in this same object, so a reused
 * pattern keeps the adjusted value.
 */
namespace AutoSearchModel.DB { 
    public class SearchPattern //образец запроса
    {
        /// <summary>
        /// Null makes Find search every model of MarkID; any value makes it ignore MarkID.
        /// </summary>
        private int? modelID;
        private int markID;
        private int yearFrom;
        /// <summary>
        /// Find replaces 0, or a value below YearFrom, with the current year; for example, From
        /// 2015 and To 2010 becomes To = current year.
        /// </summary>
        private int yearTo;
        private double priceFrom;
        /// <summary>
        /// Applied exactly as given, so a value of 0 keeps only advices priced at 0 or less.
        /// </summary>
        private double priceTo;
        private double expluatationFrom;
        /// <summary>
        /// A value below ExpluatationFrom removes the upper mileage limit, so leaving it at 0 with
        /// a positive From keeps every mileage from From upward.
        /// </summary>
        private double expluatationTo;

        public int? ModelID
        {
            get
            {
                return this.modelID;
            }

            set
            {
                this.modelID = value;
            }
        }

        public int MarkID
        {
            get
            {
                return this.markID;
            }

            set
            {
                this.markID = value;
            }
        }

        public int YearFrom
        {
            get
            {
                return this.yearFrom;
            }

            set
            {
                this.yearFrom = value;
            }
        }

        public int YearTo
        {
            get
            {
                return this.yearTo;
            }

            set
            {
                this.yearTo = value;
            }
        }

        public double PriceFrom
        {
            get
            {
                return this.priceFrom;
            }

            set
            {
                this.priceFrom = value;
            }
        }

        public double PriceTo
        {
            get
            {
                return this.priceTo;
            }

            set
            {
                this.priceTo = value;
            }
        }

        public double ExpluatationFrom
        {
            get
            {
                return this.expluatationFrom;
            }

            set
            {
                this.expluatationFrom = value;
            }
        }

        public double ExpluatationTo
        {
            get
            {
                return this.expluatationTo;
            }

            set
            {
                this.expluatationTo = value;
            }
        }
    }
}
