/*
 * Holds one display row of year, age, First, Middle and Last entries, a transits value, essences
 * and PYear, every field a string.
 */
namespace NumerologyExplorer.Models
{
    public class Transits
    {

        public string Year { get; set; }

        public string Age { get; set; }

        public string First { get; set; }

        public string Middle { get; set; }

        public string Last { get; set; }

        public string TransitsValue { get; set; }

        public string Essences { get; set; }

        public string PYear { get; set; }
      
    }
}
