using System.ComponentModel.DataAnnotations;

namespace AutoSearch.Models
{
    /// <summary>
    /// Form of a new listing; AdvicesController.Create reads Mark, Model and Transmission without
    /// a null check, so they are required.
    /// </summary>
    public class AdviceViewModel
    {
        [Required]
        public string Mark { get; set; }

        [Required]
        public string Model { get; set; }

        [Required]
        public string Transmission { get; set; }

        public int Year { get; set; }
        public double Price { get; set; }
        public double Exploitation { get; set; }
        public string Color { get; set; }
        public string OwherTel { get; set; }
        public string Text { get; set; }
    }
}
