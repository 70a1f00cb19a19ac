using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using Xunit;

namespace AutoSearch.Tests
{
    /// <summary>
    /// The site's jobs over HTTP; `bash site.sh test` starts the site first.
    /// </summary>
    public class SiteTests
    {
        static readonly HttpClient http = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:" + (Environment.GetEnvironmentVariable("PORT") ?? "8080")) };

        static string Get(string url)
        {
            return http.GetStringAsync(url).Result;
        }

        static HttpResponseMessage PostAdvice(string mark, string model, int year = 2015, bool image = false)
        {
            MultipartFormDataContent form = new MultipartFormDataContent();
            // Field names match AdviceViewModel's properties, spelling included, so model binding
            // fills the form.
            foreach (var f in new[] { ("Mark", mark), ("Model", model), ("Transmission", "Mechanical"), ("Year", year.ToString()), ("Price", "500000"), ("Exploitation", "1200"), ("Color", "red"), ("OwherTel", "123"), ("Text", "text") })
                form.Add(new StringContent(f.Item2), f.Item1);
            if (image)
                form.Add(new ByteArrayContent(Encoding.ASCII.GetBytes("GIF89a")), "imgs", "car.gif");
            // HttpClient follows the redirect after a successful create, so the response holds the
            // page redirected to and RequestMessage its address.
            return http.PostAsync("/Advices/Create", form).Result;
        }

        /// <summary>
        /// Reads the site's database, to find IDs that no page shows.
        /// </summary>
        static object Scalar(string sql, string name)
        {
            // The path climbs four folders from the test output to the site's App_Data, so it
            // breaks if the test output moves.
            using (SqliteConnection c = new SqliteConnection("Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../AutoSearch/App_Data/AutoSearch.db")))
            {
                c.Open();
                SqliteCommand cmd = new SqliteCommand(sql, c);
                cmd.Parameters.AddWithValue("@n", name);
                // Gives null when no row matches, which the upload test uses for the broken row.
                return cmd.ExecuteScalar();
            }
        }

        static string Unique(string name)
        {
            return name + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        [Fact]
        public void HomePagesShow()
        {
            Assert.Contains("/Advices/Create", Get("/"));
            Assert.Contains("Your application description page.", Get("/Home/About"));
            Assert.Contains("Your contact page.", Get("/Home/Contact"));
        }

        [Fact]
        public void ModelsOfMakeListsJustItsModelsAndMakeIsFoundCaseAside()
        {
            string mark = Unique("mk"), a = Unique("a"), b = Unique("b");
            PostAdvice(mark, a);
            // The make posted in upper case must land under the same make, since the ID found by
            // the original name must list both models.
            PostAdvice(mark.ToUpper(), b);
            PostAdvice(Unique("other"), Unique("c"));
            object id = Scalar("SELECT ID FROM AutoMarks WHERE Name = @n", mark);
            string json = Get("/Common/Get_Automodels?markId=" + id);
            // Every Name in the JSON is collected and sorted; the model under the other make must
            // be absent.
            Assert.Equal(new[] { a, b }, Regex.Matches(json, "\"Name\":\"([^\"]*)\"").Cast<Match>().Select(x => x.Groups[1].Value).OrderBy(x => x));
            // An unknown make gives an empty JSON array.
            Assert.Equal("[]", Get("/Common/Get_Automodels?markId=-1"));
        }

        [Fact]
        public void CreateLeadsToDetailsWithImageAndEmptyMakeReturnsForm()
        {
            string mark = Unique("mk"), model = Unique("md");
            HttpResponseMessage res = PostAdvice(mark, model, 2011, true);
            string page = res.Content.ReadAsStringAsync().Result;
            Assert.Contains("/Advices/Details/", res.RequestMessage.RequestUri.AbsolutePath);
            Assert.Contains(mark + " " + model, page);
            Assert.Contains("2011", page);
            Assert.Contains("500000", page);
            // The first img src on the details page must be the uploaded file, and it must be
            // served with status 200.
            string img = Regex.Match(page, "<img src=\"([^\"]+)\"").Groups[1].Value;
            Assert.Equal(HttpStatusCode.OK, http.GetAsync(img).Result.StatusCode);

            // With an empty make, validation fails, so the site answers 200 with the form and the
            // required-field message instead of redirecting.
            res = PostAdvice("", model);
            Assert.Equal(HttpStatusCode.OK, res.StatusCode);
            Assert.Contains("The Mark field is required.", res.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void ShowListsJustTheModelsListings()
        {
            string mark = Unique("mk"), model = Unique("md");
            PostAdvice(mark, model);
            string details = PostAdvice(mark, model).Content.ReadAsStringAsync().Result;
            PostAdvice(mark, Unique("other"));
            string show = Regex.Match(details, "/Advices/Show\\?automodel=\\d+").Value;
            // Two listings of the model show, without the one of the other model; each is counted
            // by its link to Details.
            Assert.Equal(2, Regex.Matches(Get(show), "/Advices/Details/").Count);
        }

        [Fact]
        public void UploadStoresGoodRowsAndSkipsBroken()
        {
            string auto = Unique("мк"), manual = Unique("mk"), broken = Unique("bad");
            // Semicolon-separated rows under a header: mileage written with a space and a unit, or
            // with a unit alone, must become a number, and the third row, with a word as its year,
            // must be skipped while the others are stored.
            string text = "n;mark;model;body;year;color;mileage;gear;price;imgs;text;tel\n"
                + "1;" + auto + ";Гранта;Седан;2018;белый;45 000 км;АКПП;400000;http://x/1.jpg,http://x/2.jpg;текст;111\n"
                + "2;" + manual + ";Калина;Хетчбэк;2012;синий;90000км;МКПП;200000;;;222\n"
                + "3;" + broken + ";Калина;Хетчбэк;год;синий;1;АКПП;1;a;b;c\n";
            MultipartFormDataContent form = new MultipartFormDataContent();
            form.Add(new ByteArrayContent(Encoding.GetEncoding(1251).GetBytes(text)), "fl", "ads.csv");
            string page = http.PostAsync("/Ini/Upload", form).Result.Content.ReadAsStringAsync().Result;
            Assert.Contains("Успешно", page);
            Assert.Contains("ошибки при загрузке...", page);

            string sql = "SELECT o.Name || ' ' || Year || ' ' || Price || ' ' || Exploitation || ' ' || Transmission FROM AutoItemAdvices a "
                + "JOIN AutoMarks m ON m.ID = a.Mark_ID JOIN AutoModels o ON o.ID = a.Model_ID WHERE m.Name = @n";
            // SQLite's || builds one string; the doubles print as 400000.0, and the gear АКПП is
            // stored as 0, МКПП as 1.
            Assert.Equal("Гранта 2018 400000.0 45000.0 0", Scalar(sql, auto));
            Assert.Equal("Калина 2012 200000.0 90000.0 1", Scalar(sql, manual));
            // Null means no listing joined to that make, whether or not the make itself was
            // stored.
            Assert.Null(Scalar(sql, broken));

            // A post with no file at all gives the error message too.
            Assert.Contains("ошибки при загрузке...", http.PostAsync("/Ini/Upload", new MultipartFormDataContent()).Result.Content.ReadAsStringAsync().Result);
        }
    }
}
