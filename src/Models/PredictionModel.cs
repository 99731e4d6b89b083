/*
 * Holds the prediction texts for one person, one string per number. They are grouped into numbers
 * from the name, numbers from the birth date, and bridges. The class has no logic, and any text
 * never assigned stays null, so views bound to it show nothing for that number.
 */
namespace NumerologyExplorer.Models
{
    public class PredictionModel
    {
        #region Name numbers

        public string Expression { get; set; }

        public string MinorExp { get; set; }

        public string Aspiration { get; set; }

        public string MinorAsp { get; set; }

        public string PersonalityNumber { get; set; }

        public string MinorPersonality { get; set; }

        public string CornerStone { get; set; }

        public string CapStone { get; set; }

        public string RotionalThought { get; set; }

        public string BalanceNumber { get; set; }

        public string SubconciousSelf { get; set; }

        public string HiddenPassion { get; set; }

        #endregion

        #region Birth numbers

        /// <summary>
        /// These are texts for display, not computed numbers; whatever fills them must already have
        /// looked up the text.
        /// </summary>
        public string LifePathNumber { get; set; }

        public string MaturityNumber { get; set; }

        public string BirthdayNumber { get; set; }

        public string PersonalYearNumber { get; set; }

        /// <summary>
        /// The four pinnacles and four challenges are separate properties, not lists, so each can
        /// be bound by its own name.
        /// </summary>
        public string FirstPinnacle { get; set; }

        public string SecondPinnacle { get; set; }

        public string ThirdPinnacle { get; set; }

        public string FourthPinnacle { get; set; }

        public string FirstChallenge { get; set; }

        public string SecondChallenge { get; set; }

        public string ThirdChallenge { get; set; }

        public string FourthChallenge { get; set; }

        public string EarlyYear { get; set; }

        public string ProductiveYear { get; set; }

        public string LaterYear { get; set; }

        #endregion

        #region Bridges

        /// <summary>
        /// The bridge texts follow the same rule as the other groups: plain strings that stay null
        /// until set.
        /// </summary>
        public string BridgeLPE { get; set; }

        public string BridgeAE { get; set; }

        public string BridgeAP { get; set; }

        public string BridgePE { get; set; }

        #endregion
    }
}
