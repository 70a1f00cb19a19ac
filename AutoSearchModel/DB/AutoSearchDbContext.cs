using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace AutoSearchModel.DB { 
    /// <summary>
    /// Entity Framework context; each public DbSet becomes a table.
    /// </summary>
    public class AutoSearchDbContext:DbContext
    {
        DbSet<AutoMark> marks;
        DbSet<AutoModel> mdels;
        DbSet<AutoCorpus> crps;
        DbSet<Seller> selrs;
        DbSet<AutoItemAdvice> advc;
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
                return this.mdels;
            }

            set
            {
                this.mdels = value;
            }
        }

        public DbSet<AutoCorpus> Corpuses
        {
            get
            {
                return this.crps;
            }

            set
            {
                this.crps = value;
            }
        }

        public DbSet<Seller> Sellers
        {
            get
            {
                return this.selrs;
            }

            set
            {
                this.selrs = value;
            }
        }

        public DbSet<AutoItemAdvice> Advices
        {
            get
            {
                return this.advc;
            }

            set
            {
                this.advc = value;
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
            // DateTime2 stores the full .NET DateTime range, unlike the default SQL datetime type.
            modelBuilder.Entity<AutoItemAdvice>().Property(x => x.DtCreation).HasColumnType("DateTime2");
            base.OnModelCreating(modelBuilder);
        }

        /// <summary>
        /// Seeds body types; runs only when BaseRepositoryEF has just created the database, so
        /// calling it again would add duplicate names.
        /// </summary>
        internal void FillDb()
        {
            string[] corpuses = new string[]{"Седан", "Хетчбэк", "Универсал", "Внедорожник", "Кроссовер", "Купе", "Минивэн", "Микроавтобус", "Пикап", "Кабриолет", "Лимузин"};
            // All rows are saved together in one SaveChanges call.
            this.Set<AutoCorpus>().AddRange(corpuses.Select(x => new AutoCorpus() {Name=x }));            
            SaveChanges();
        }
    }
}
