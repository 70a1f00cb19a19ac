/*
 * Represents one car-for-sale advice: mark, model, year, price, mileage, transmission, creation
 * time, details and main image. The public constructor checks the required parts and sets every
 * value except Img. It first chains to the internal constructor, which stamps the creation time.
 * AdviceRepository later replaces Mark and Model with the stored rows that have the same IDs
 * before saving.
 */
using System;

namespace AutoSearchModel { 
    public class AutoItemAdvice //объявление о продаже автомобиля
    {
        private int _iD;
        private AutoMark mark; //марка автомобиля (один из стандартных-в БД)
        private AutoModel model; //модель автомобиля (один из стандартных-в БД)
        private int year; //год выпуска
        private double price; //цена продажи авто
        private double exploitation; //пробег авто
        private DateTime _dtCreation; //дата создания объявления
        private AutoItemDetails _details; //детали объявления
        private TransmissionType _transmission; //тип трансмиссии (автомат/механика)
        private AutoImage _img; //основное изображение


        //требуется только для ORM
        internal AutoItemAdvice()
        {
            // Set here so that objects built by either constructor get the local creation time; EF
            // overwrites it with the stored value when it loads a row.
            DtCreation = DateTime.Now;
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so DtCreation is set before any check
        /// runs. Year, price and mileage are stored without checks, and a null mark or model fails
        /// on the ID read with a NullReferenceException instead of the plain Exception.
        /// </summary>
        public AutoItemAdvice(AutoMark mrk, AutoModel mdl, TransmissionType trns, int year, double prc, double exploitation, AutoItemDetails dtls) :this()
        {
            // The repository looks the mark and model up by ID, so both must carry the key of a
            // stored row, which is 1 or higher.
            if (mrk.ID < 1)
                throw new Exception();

            if (mdl.ID < 1)
                throw new Exception();

            // Details is required, while Img may stay null.
            if (dtls == null)
                throw new Exception();

            Mark = mrk;
            Model = mdl;
            Year = year;
            Price = prc;
            Exploitation = exploitation;           
            Details = dtls;
            Transmission = trns;
        }

        public int ID
        {
            get { return _iD; }
            set { _iD = value; }
        }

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

        public AutoModel Model
        {
            get
            {
                return this.model;
            }

            set
            {
                this.model = value;
            }
        }

        public int Year
        {
            get
            {
                return this.year;
            }

            set
            {
                this.year = value;
            }
        }

        public double Price
        {
            get
            {
                return this.price;
            }

            set
            {
                this.price = value;
            }
        }

        public double Exploitation
        {
            get
            {
                return this.exploitation;
            }

            set
            {
                this.exploitation = value;
            }
        }

        /// <summary>
        /// AutoSearchDbContext maps this property to a datetime2 column.
        /// </summary>
        public DateTime DtCreation
        {
            get
            {
                return this._dtCreation;
            }

            set
            {
                _dtCreation = value;
            }
        }

        public AutoItemDetails Details
        {
            get { return _details; }
            set { _details = value; }
        }

        public TransmissionType Transmission
        {
            get { return _transmission; }
            set { _transmission = value; }
        }

        public AutoImage Img
        {
            get { return _img; }
            set { _img = value; }
        }
    }
}
