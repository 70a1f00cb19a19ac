/*
 * Bulk-loads advices from an uploaded semicolon-separated text file read in Windows-1251 encoding.
 * Each data row is parsed into fields, its mark and model are found or created, and the built
 * advice is buffered and written in batches. Bad rows are skipped and flagged through
 * ViewBag.Error, while ViewBag.Success marks that at least one batch was stored.
 */
using AutoSearchModel;
using AutoSearchModel.DB.Repositories.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;

namespace AutoSearch.Controllers
{
    public class IniController : Controller
    {
        IBaseRepository<AutoMark> marks;
        IAutoModelRepository models;
        IBaseRepository<AutoCorpus> corpuses;
        IAdviceRepository advices;

        public IniController(IBaseRepository<AutoMark> imrk, IAutoModelRepository imdl, IBaseRepository<AutoCorpus> icrps, IAdviceRepository iadv)
        {
            marks = imrk;
            models = imdl;
            corpuses = icrps;
            advices = iadv;
        }

        public ActionResult Upload()
        {
            return View();
        }

        [HttpPost]
        public ActionResult Upload(HttpPostedFileBase fl)
        {
            List<AutoItemAdvice> list = new List<AutoItemAdvice>();
            // Batch size: advices are handed to AddRange every 30 parsed rows. For 65 valid rows
            // the writes carry 30, 30, then the last 5 after the loop.
            int buffer = 30;
            try
            {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(fl.InputStream, Encoding.GetEncoding(1251)))
                {
                    // The first line is a header and is thrown away.
                    sr.ReadLine();
                    while (!sr.EndOfStream)
                    {
                        try
                        {
                            // Column 0 is ignored; columns 1 to 11 are used, so a row with fewer
                            // fields throws and is skipped by the inner catch.
                            var str = sr.ReadLine().Split(";".ToCharArray());
                            string markStr = str[1];
                            string modelStr = str[2];
                            string corpusStr = str[3];
                            int year = int.Parse(str[4]);
                            string colorStr = str[5];
                            // Strips every non-digit, so text like "120 000 km" becomes "120000"
                            // before being parsed as the exploitation value.
                            string exploitationStr = System.Text.RegularExpressions.Regex.Replace(str[6], @"\D", "");
                            string transStr = str[7];
                            // double.Parse uses the server's current culture, so the decimal
                            // separator in the file must match it.
                            double price = double.Parse(str[8]);
                            string[] imgs = str[9].Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                            string text = str[10];
                            string tel = str[11];

                            // Marks and models created here are saved before the advice is built,
                            // so they stay even when a later step of the same row fails.
                            var mark = marks.Query.FirstOrDefault(x => x.Name.ToLower() == markStr.ToLower());
                            if (mark == null)
                            {
                                mark = new AutoMark { Name = markStr };
                                marks.Create(mark);
                            }
                            var model = models.Query.FirstOrDefault(x => x.Name.ToLower() == modelStr.ToLower() && x.Mark.ID == mark.ID);
                            if (model == null)
                            {
                                model = new AutoModel { Name = modelStr, Mark = mark };
                                models.Create(model);
                            }
                            // Only the fixed lowercase token counts as automatic; any other value,
                            // including an empty one, becomes Mechanical.
                            var transm = transStr.ToLower() == "акпп" ? TransmissionType.Auto : TransmissionType.Mechanical;
                            var details = new AutoItemDetails{ Color=colorStr, OwherTel=tel, Text=text};
                            foreach(var i in imgs)
                                details.Images.Add(new AutoImage { Src = i });

                            var advice = new AutoItemAdvice(mark, model, transm, year, price, double.Parse(exploitationStr), details);
                            advice.Img = imgs.Length > 0 ? new AutoImage { Src = imgs[0] } : null;
                            list.Add(advice);
                            if (list.Count >= buffer){
                                advices.AddRange(list);
                                list.Clear();
                                ViewBag.Success = "Успешно ";
                            }
                        }
                        catch (Exception) { ViewBag.Error = "ошибки при загрузке..."; }
                    }
                }
            }
            catch (Exception)
            {
                ViewBag.Error = "ошибки при загрузке...";
            }


            // Writes the remainder smaller than one batch, so rows read after the last full batch
            // are not lost.
            if (list.Count > 0)
            {
                advices.AddRange(list);
                list.Clear();
                ViewBag.Success = "Успешно ";
            }
            return View();
        }
    }
}
