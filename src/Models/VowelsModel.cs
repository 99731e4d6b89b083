/*
 * Pairs a Name with its Vowels and Cons strings and a Gap flag.
 */
namespace NumerologyExplorer.Models
{
   public class VowelsModel
    {
        public string Vowels { get; set; }
        public string Name { get; set; }

        public string Cons { get; set; }

        public bool Gap { get; set; }
    }
}
