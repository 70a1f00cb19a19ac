/*
 * EF6 context for marks, models, body types, sellers, advices and images. Each table is exposed as
 * a public DbSet property, which EF fills when the context is built. It maps the advice creation
 * time to datetime2. FillDb seeds the body-type table, and BaseRepositoryEF calls it right after
 * it creates a missing database.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace AutoSearchModel.DB { 
    public class AutoSearchDbContext:DbContext
    {
        /// <summary>
        /// Backing fields for the DbSet properties below; EF assigns them through the public
        /// setters.
        /// </summary>
        DbSet<AutoMark> marks;
        DbSet<AutoModel> models;
        DbSet<AutoCorpus> corpuses;
        DbSet<Seller> sellers;
        DbSet<AutoItemAdvice> advices;
        DbSet<AutoImage> imgs;

        public DbSet<AutoMark> Marks
        {
            get
            {
                return this.marks;
            }

            set
            {
                this.marks = value;
            }
        }

        public DbSet<AutoModel> Models
        {
            get
            {
                return this.models;
            }

            set
            {
                this.models = value;
            }
        }

        public DbSet<AutoCorpus> Corpuses
        {
            get
            {
                return this.corpuses;
            }

            set
            {
                this.corpuses = value;
            }
        }

        public DbSet<Seller> Sellers
        {
            get
            {
                return this.sellers;
            }

            set
            {
                this.sellers = value;
            }
        }

        public DbSet<AutoItemAdvice> Advices
        {
            get
            {
                return this.advices;
            }

            set
            {
                this.advices = value;
            }
        }

        public DbSet<AutoImage> Images
        {
            get
            {
                return this.imgs;
            }

            set
            {
                this.imgs = value;
            }
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // datetime2 holds every .NET DateTime value, including dates before 1753, which the
            // SQL Server datetime type rejects.
            modelBuilder.Entity<AutoItemAdvice>().Property(x => x.DtCreation).HasColumnType("DateTime2");
            base.OnModelCreating(modelBuilder);
        }

        /// <summary>
        /// Each call adds another full set of names, so the caller runs it only on a newly created
        /// database.
        /// </summary>
        internal void FillDb()
        {
            string[] corpuses = new string[]{"Седан", "Хетчбэк", "Универсал", "Внедорожник", "Кроссовер", "Купе", "Минивэн", "Микроавтобус", "Пикап", "Кабриолет", "Лимузин"};
            // Adds one AutoCorpus per name, 11 in all, and leaves the IDs to the database; the
            // single SaveChanges writes them together.
            this.Set<AutoCorpus>().AddRange(corpuses.Select(x => new AutoCorpus() {Name=x }));            
            SaveChanges();
        }
    }
}
