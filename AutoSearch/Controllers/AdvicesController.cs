/*
 * Lets visitors list, view and post car sale advices. The GET Create form and its POST handler
 * share a transmission drop-down built from the TransmissionType enum values. Posting resolves or
 * creates the mark and model by name, builds the advice with its details, saves uploaded images
 * through FileSystemHelper and stores the advice, then redirects to Details.
 */
using AutoSearch.Models;
using AutoSearch.Infrastructure.Helpers;
using AutoSearchModel;
using AutoSearchModel.DB.Repositories;
using AutoSearchModel.DB.Repositories.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Ajax;

namespace AutoSearch.Controllers
{
    public class AdvicesController : Controller
    {
        IBaseRepository<AutoMark> marks;
        IAutoModelRepository models;
        IBaseRepository<AutoCorpus> corpuses;
        IAdviceRepository advices;

        public AdvicesController(IBaseRepository<AutoMark> imrk, IAutoModelRepository imdl, IBaseRepository<AutoCorpus> icrps, IAdviceRepository iadv)
        {
            marks = imrk;
            models = imdl;
            corpuses = icrps;
            advices = iadv;
        }

        public ActionResult Show(int automodel)
        {
            // Returns whatever the advice repository yields for that automodel id; no filtering or
            // paging is done here.
            return View(advices.GetByAutomodel(automodel));
        }

        public ActionResult Details(int ID)
        {
            return View(advices.Details(ID));
        }

        public ActionResult Create()
        {
            // The view reads ViewBag.trnsLst for the transmission list, so it must be set before
            // every render of the form.
            ViewBag.trnsLst = new SelectList(Enum.GetValues(typeof(TransmissionType)));
            return View();
        }

        [HttpPost]
        public ActionResult Create(AdviceViewModel m, IEnumerable<System.Web.HttpPostedFileBase> imgs)
        {
            // Set again before validation, because an invalid post re-renders the same view and
            // the ViewBag does not carry over between requests.
            ViewBag.trnsLst = new SelectList(Enum.GetValues(typeof(TransmissionType)));
            if (!ModelState.IsValid)
                return View(m);

            // Mark names match case-insensitively, so "BMW" and "bmw" resolve to the same stored
            // mark; an unknown name is created on the spot.
            AutoMark mrk = marks.Query.FirstOrDefault(x => x.Name.ToLower() == m.Mark.ToLower());
            if (mrk == null)
            {
                mrk = new AutoMark { Name = m.Mark };
                marks.Create(mrk);
            }

            // Models are looked up within the resolved mark only, so one model name under two
            // marks yields two separate models.
            AutoModel mdl = models.Query.FirstOrDefault(x => x.Name.ToLower() == m.Model.ToLower() && x.Mark.ID == mrk.ID);
            if (mdl == null)
            {
                mdl = new AutoModel { Name = m.Model, Mark = mrk };
                models.Create(mdl);
            }

            // Enum.Parse is case-sensitive here and throws if the posted text is not a
            // TransmissionType name.
            TransmissionType trns = (TransmissionType)Enum.Parse(typeof(TransmissionType), m.Transmission);

            AutoItemDetails dtl = new AutoItemDetails { Color = m.Color, OwherTel = m.OwherTel, Text = m.Text };

            AutoItemAdvice adv = new AutoItemAdvice(mrk, mdl, trns, m.Year, m.Price, m.Exploitation, dtl);

            string domain = Request.Url.Host + ":" + Request.Url.Port;
            // The file-name prefix joins the owner phone with the current time's binary form, so
            // repeated posts from one owner get different prefixes.
            string[] srcs = FileSystemHelper.SaveImages(imgs, m.OwherTel + DateTime.Now.ToBinary().ToString(), domain).ToArray();
            foreach (var i in srcs)
                adv.Details.Images.Add(new AutoImage { Src = i });
            // The first saved image also serves as the cover image; with no uploads the cover
            // stays null.
            adv.Img = srcs.Length > 0 ? new AutoImage { Src = srcs.ElementAt(0) } : null;

            advices.Create(adv);
            return RedirectToAction("Details", new { ID = adv.ID });
        }


    }
}
