/*
 * Holds a hashtag, its ID and the time it was added.
 */
using System;

namespace NumerologyExplorer.Models
{
   public class LastHashtag
    {
        public int ID { get; set; }

        public string Hashtag { get; set; }

        public DateTime AddedOn;
    }
}
