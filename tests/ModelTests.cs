/*
 * Checks the model library through its repositories against a test database file that the static
 * constructor deletes before the first test. Helpers store a fresh make and model under GUID
 * names, so tests sharing the database see only their own rows and can run in any order. Each
 * write is read back through a new repository instance, so an assert sees what reached the
 * database rather than the objects built in the test.
 */
using System;
using System.IO;
using System.Linq;
using AutoSearchModel;
using AutoSearchModel.DB;
using AutoSearchModel.DB.Repositories.EF;
using Xunit;

namespace AutoSearch.Tests
{
    /// <summary>
    /// The library jobs through the repositories, each with its own context as the site joins them.
    /// </summary>
    public class ModelTests
    {
        static ModelTests()
        {
            // Deleting a missing file does nothing, so a first run with no file passes too.
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AutoSearchTests.db"));
        }

        static AutoModel NewModel()
        {
            AutoMark mrk = new BaseRepositoryEF<AutoMark>().Create(new AutoMark { Name = Guid.NewGuid().ToString() });
            return new AutoModelRepository().Create(new AutoModel { Name = Guid.NewGuid().ToString(), Mark = mrk });
        }

        static AutoItemAdvice NewAdvice(AutoModel mdl, int year = 2010, double price = 1000, double mileage = 100)
        {
            // Defaults are year 2010, price 1000 and mileage 100; the make is taken from the model
            // so the two always agree.
            return new AutoItemAdvice(mdl.Mark, mdl, TransmissionType.Mechanical, year, price, mileage, new AutoItemDetails { Text = "text" });
        }

        [Fact]
        public void DatabaseIsCreatedAndSeededOnce()
        {
            // Only constructing the repository must create and seed the database; the 11 rows must
            // hold whichever test runs first, so seeding is not repeated.
            new AdviceRepository();
            Assert.Equal(11, new BaseRepositoryEF<AutoCorpus>().GetAll().Count());
        }

        [Fact]
        public void CreateLinksStoredMakeAndModelAndDetailsReadsItBack()
        {
            AutoModel mdl = NewModel();
            AutoItemAdvice adv = NewAdvice(mdl);
            adv.Details.Images.Add(new AutoImage { Src = "a.jpg" });
            adv.Details.Images.Add(new AutoImage { Src = "b.jpg" });
            adv.Img = new AutoImage { Src = "a.jpg" };
            new AdviceRepository().Create(adv);

            AutoItemAdvice res = new AdviceRepository().Details(adv.ID);
            Assert.Equal(mdl.Mark.ID, res.Mark.ID);
            Assert.Equal(mdl.Name, res.Model.Name);
            Assert.Equal("a.jpg", res.Img.Src);
            Assert.Equal("text", res.Details.Text);
            Assert.Equal(new[] { "a.jpg", "b.jpg" }, res.Details.Images.Select(x => x.Src).OrderBy(x => x));
            // The fresh make has this one listing, and only one make bears its name, so Create
            // linked the stored make instead of inserting a copy.
            Assert.Equal(1, new BaseRepositoryEF<AutoMark>().GetByID(mdl.Mark.ID).AdviceCount);
            Assert.Equal(1, new BaseRepositoryEF<AutoMark>().Query.Count(x => x.Name == mdl.Mark.Name));

            BaseRepositoryEF<AutoMark> marks = new BaseRepositoryEF<AutoMark>();
            AutoMark mrk = marks.GetByID(mdl.Mark.ID);
            mrk.Name = "renamed" + mrk.ID;
            marks.Update(mrk);
            // The rename is read back through another instance, so Update must have written it.
            Assert.Equal(mrk.Name, new BaseRepositoryEF<AutoMark>().GetByID(mrk.ID).Name);
        }

        [Fact]
        public void AddRangeStoresAllAndListsByModelAndMake()
        {
            AutoModel mdl = NewModel(), other = NewModel();
            AutoModel second = new AutoModelRepository().Create(new AutoModel { Name = "second", Mark = mdl.Mark });
            new AdviceRepository().AddRange(new[] { NewAdvice(mdl), NewAdvice(mdl), NewAdvice(other) });

            Assert.Equal(2, new AdviceRepository().GetByAutomodel(mdl.ID).Count(x => x.Mark.ID == mdl.Mark.ID && x.Model.ID == mdl.ID));
            // other has its own make, so mdl's make counts just the two mdl listings; GetByMark
            // lists second too, which shares that make.
            Assert.Equal(2, new BaseRepositoryEF<AutoMark>().GetByID(mdl.Mark.ID).AdviceCount);
            Assert.Equal(new[] { mdl.ID, second.ID }, new AutoModelRepository().GetByMark(mdl.Mark.ID).Select(x => x.ID).OrderBy(x => x));
        }

        [Fact]
        public void FindSearchesMakeOrModelWithinYearPriceAndMileage()
        {
            AutoModel mdl = NewModel();
            AutoModel second = new AutoModelRepository().Create(new AutoModel { Name = "second", Mark = mdl.Mark });
            AdviceRepository advices = new AdviceRepository();
            advices.AddRange(new[] { NewAdvice(mdl, 2000, 100, 10), NewAdvice(mdl, 2010, 200, 20), NewAdvice(second, DateTime.Now.Year, 300, 30) });
            Func<SearchPattern, int[]> years = p => advices.Find(p).Select(x => x.Year).OrderBy(x => x).ToArray();

            // YearTo 0 acts as no upper bound: the current-year listing is found, and the next
            // assert shows Find writes the current year into the pattern.
            SearchPattern make = new SearchPattern { MarkID = mdl.Mark.ID, YearFrom = 2005, YearTo = 0, PriceTo = 1000, ExpluatationTo = 1000 };
            Assert.Equal(new[] { 2010, DateTime.Now.Year }, years(make));
            Assert.Equal(DateTime.Now.Year, make.YearTo);
            // An upper year below the lower one gives the same listings as no upper bound.
            Assert.Equal(new[] { 2010, DateTime.Now.Year }, years(new SearchPattern { MarkID = mdl.Mark.ID, YearFrom = 2005, YearTo = 2004, PriceTo = 1000, ExpluatationTo = 1000 }));
            // MarkID -1 with a ModelID keeps just mdl's two listings, leaving out second's.
            Assert.Equal(new[] { 2000, 2010 }, years(new SearchPattern { ModelID = mdl.ID, MarkID = -1, YearFrom = 1990, YearTo = 2020, PriceTo = 1000, ExpluatationTo = 1000 }));
            // Price 150 to 250 keeps only the listing priced 200.
            Assert.Equal(new[] { 2010 }, years(new SearchPattern { MarkID = mdl.Mark.ID, YearFrom = 1990, PriceFrom = 150, PriceTo = 250, ExpluatationTo = 1000 }));
            Assert.Equal(new[] { 2000, 2010 }, years(new SearchPattern { MarkID = mdl.Mark.ID, YearFrom = 1990, PriceTo = 1000, ExpluatationFrom = 5, ExpluatationTo = 25 }));
            // With only a lower mileage of 15, listings at 20 and 30 remain, so the unset upper
            // mileage cuts nothing off.
            Assert.Equal(new[] { 2010, DateTime.Now.Year }, years(new SearchPattern { MarkID = mdl.Mark.ID, YearFrom = 1990, PriceTo = 1000, ExpluatationFrom = 15 }));
        }

        [Fact]
        public void AdviceRefusesUnstoredMakeOrModelAndNullDetails()
        {
            AutoModel mdl = NewModel();
            // An unstored make or model, or null details, must each raise exactly Exception, as
            // xUnit's Throws does not accept subclasses.
            Assert.Throws<Exception>(() => new AutoItemAdvice(new AutoMark(), mdl, TransmissionType.Auto, 2000, 1, 1, new AutoItemDetails()));
            Assert.Throws<Exception>(() => new AutoItemAdvice(mdl.Mark, new AutoModel(), TransmissionType.Auto, 2000, 1, 1, new AutoItemDetails()));
            Assert.Throws<Exception>(() => new AutoItemAdvice(mdl.Mark, mdl, TransmissionType.Auto, 2000, 1, 1, null));
        }

        [Fact]
        public void DeleteIsNotSupported()
        {
            Assert.Throws<NotSupportedException>(() => new BaseRepositoryEF<AutoMark>().Delete(1));
        }
    }
}
