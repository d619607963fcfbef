using QuestPDF.Elements;
using QuestPDF.Elements.Table;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;
using System.Drawing;

namespace ZaltaDor.Modules
{
    public partial class Report_Generator
    {
        //Report
        QuestPDF.Fluent.Document pdfReport;
        /// <summary>
        /// Every value is held as text, so it reaches the report exactly as the caller formatted
        /// it; no units, rounding or parsing happen here.
        /// </summary>
        public string client_name { get; set; }
        public string specimen { get; set; }
        public string material_spec { get; set; }       
        public string color { get; set; }
        public string thickness { get; set; }
        public string width { get; set; }
        public string length { get; set; }
        public string area { get; set; }
        public string test_Speed { get; set; }
        public string max_Extension { get; set; }
        public string materialStructure { get; set; }       
        public string Denier { get; set; }        
        public string Batch_no { get; set; }
        public string room_temprature { get; set; }        
        public string remarks { get; set; }        
        public string date { get; set; }
        public string time { get; set; }
        public string grade { get; set; }
        public string humidity { get; set; }
        /// <summary>
        /// MaxLoad and max_load are separate properties, so setting one leaves the other unchanged.
        /// </summary>
        public string MaxLoad { get; set; }
        public string loadcell_val { get; set; }
        public string yield_load { get; set; }
        public string yield_elongation { get; set; }
        public string tensile_strength_yield_load { get; set; }
        public string breaking_load { get; set; }
        public string tensile_strength_breaking_load { get; set; }
        public string elongation_break_load { get; set; }
        public string tenacity_breaking_load { get; set; }
        public string elongation_break { get; set; }
        public string max_load { get; set; }
        public string elongation_max_load { get; set; }
        public string tensile_strength_max_load { get; set; }
        public string tenacity_max_load { get; set; }
        public string offset_yield_strength { get; set; }
        public string elongation_max_load_percent { get; set; }
        public string modulus_elasticity { get; set; }        
        public string extended_gauge_length { get; set; }

        public string file_name { get; set; }

        public Image chartImage { get; set; }

        public string percent_offset_label{get;set;}


        /// <summary>
        /// Nothing is initialised here, so every property stays null until the caller sets it.
        /// </summary>
        public Report_Generator()
        {

        }
    }
}
