/*
 * Describes a named collection with an item count and a selection flag, plus two untyped design
 * properties used for display.
 */
namespace NumerologyExplorer.Models
{
    public class CollectionModel
    {
        public int Id { get; set; }

        public string CollectionName { get; set; }

        public int Count { get; set; }

        public bool IsSelect { get; set; }

        #region DesignProperties 

        public object ColorCode { get; set; }

        public object BtnCode { get; set; }

        #endregion
    }
}
