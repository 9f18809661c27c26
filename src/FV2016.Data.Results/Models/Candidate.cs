/*
 * Flat model of one candidate's result, as a read-write property bag. Each property only reads or
 * writes its private backing field, with no checks or derived values, so any value, including null
 * strings, passes through unchanged. The same name exists as a class in the banner namespace, with
 * public fields, a decimal share and a string VotesFormatted computed from Votes; here
 * VotesFormatted is a stored double that never tracks Votes. Files that import both namespaces
 * pick this type with a using alias.
 */
namespace EVVEVAN.FV2016.Data.Results.Models
{
    public class Candidate
    {
        private int _candidateId;
        private int _altingetId;
        private int _partyIndex;
        private string _name;
        private int _partyId;
        private string _party;
        private string _partyLetter;
        private int _votes;
        /// <summary>
        /// Nullable, so a candidate can carry no earlier vote count at all, as distinct from zero.
        /// </summary>
        private int? _previousVotes;
        private double _share;
        private bool _isElected;
        private bool _isElectedConfirmed;
        /// <summary>
        /// Stored as given; unlike the banner Candidate, nothing here derives it from Votes.
        /// </summary>
        private double _votesFormatted;

        public int CandidateID
        {
            get { return _candidateId; }
            set { _candidateId = value; }
        }

        public int AltingetID
        {
            get { return _altingetId; }
            set { _altingetId = value; }
        }

        public int PartyIndex
        {
            get { return _partyIndex; }
            set { _partyIndex = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int PartyID
        {
            get { return _partyId; }
            set { _partyId = value; }
        }

        public string Party
        {
            get { return _party; }
            set { _party = value; }
        }

        public string PartyLetter
        {
            get { return _partyLetter; }
            set { _partyLetter = value; }
        }

        public int Votes
        {
            get { return _votes; }
            set { _votes = value; }
        }

        public int? PreviousVotes
        {
            get { return _previousVotes; }
            set { _previousVotes = value; }
        }

        public double Share
        {
            get { return _share; }
            set { _share = value; }
        }

        public bool IsElected
        {
            get { return _isElected; }
            set { _isElected = value; }
        }

        public bool IsElectedConfirmed
        {
            get { return _isElectedConfirmed; }
            set { _isElectedConfirmed = value; }
        }

        public double VotesFormatted
        {
            get { return _votesFormatted; }
            set { _votesFormatted = value; }
        }
    }
}
