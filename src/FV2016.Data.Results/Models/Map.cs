/*
 * Summary of one area's result for a map: the area's identity, which result stage it has reached,
 * its leading party and how far counting has gone. Votes is a separate object, so it starts null
 * until assigned. Every member is a plain property over a private field, with no validation.
 */
namespace EVVEVAN.FV2016.Data.Results.Models
{
    public class Map
    {
        private Votes _votes;
        private string _areaType;
        private int _id;
        private string _name;
        private string _resultType;
        private string _dominantParty;
        private string _resultGenerated;
        private string _resultGeneratedFormatted;

        public Votes Votes
        {
            get { return _votes; }
            set { _votes = value; }
        }
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string AreaType
        {
            get { return _areaType; }
            set { _areaType = value; }
        }
        /// <summary>
        /// The public name differs from its backing field _resultType, so code or serialized data
        /// must use CurrentResultType to reach it.
        /// </summary>
        public string CurrentResultType
        {
            get { return _resultType; }
            set { _resultType = value; }
        }
        public string DominantParty
        {
            get { return _dominantParty; }
            set { _dominantParty = value; }
        }
        /// <summary>
        /// Kept as text, not DateTime; its formatted twin below is stored independently and is not
        /// derived from it.
        /// </summary>
        public string ResultGenerated
        {
            get { return _resultGenerated; }
            set { _resultGenerated = value; }
        }
        public string ResultGeneratedFormatted
        {
            get { return _resultGeneratedFormatted; }
            set { _resultGeneratedFormatted = value; }
        }
    }
    /// <summary>
    /// Counting progress for a map area: votes counted and the percentage that count represents.
    /// </summary>
    public class Votes
    {
        private double _percent;
        private int _counted;

        public double Percent
        {
            get { return _percent; }
            set { _percent = value; }
        }

        public int Counted
        {
            get { return _counted; }
            set { _counted = value; }
        }
    }
}
