using NumerologyExplorer.Classes;

namespace NumerologyExplorer.Models
{
    public class NumeroModel
    {
        public class NumeroData
        {
            public string Val { get; set; }
        }

        /// <summary>
        /// Get the prediction text of a category and head from the table Numerology
        /// </summary>
        /// <returns>NumeroData</returns>
        public static NumeroData GetPrediction(string category, string head)
        {
            string query = "SELECT Val FROM Numerology WHERE Category = ? AND Head = ?";
            return Globals.InterfaceConnection.FindWithQuery<NumeroData>(query, category, head);
        }
    }
}
