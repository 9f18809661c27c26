/*
 * Models the results banner as a Json.NET target. Banner holds the overall counted percentage, a
 * mode and two sequences: per-area Result objects and PromotedElected groups of candidates. A
 * Result carries vote metrics, a red/blue block split and per-party results, and derives a
 * publishing channel name and a dominant party letter from those. The banner Candidate formats its
 * vote count for Danish display. All members are public fields, so deserialization fills them
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace EVVEVAN.FV2016.Data.Results.Models.banner
{
    public class Banner
    {
        public decimal CountedPercent;

        /// <summary>
        /// Without a mode in the data, a banner reports NoResults rather than the enum's first
        /// value by accident.
        /// </summary>
        public BannerMode CurrentMode = BannerMode.NoResults;

        /// <summary>
        /// Json.NET leaves a field at its initial value when the JSON omits it, so callers can
        /// enumerate these without a null check in that case.
        /// </summary>
        public IEnumerable<Result> Results = Enumerable.Empty<Result>(); 
        public IEnumerable<PromotedElected> Elected = Enumerable.Empty<PromotedElected>();
    }

    public class BlockSplit
    {
        public int Red;
        public int Blue;
    }

    public class Candidate
    {
        public ElectionType Election;

        public AreaType Area;
        public int AreaID;
        public string AreaName;

        public int CandidateID;
        public int AltingetID;
        public int PartyIndex;
        public string Name;
        public int PartyID;
        public string Party;
        public string PartyLetter;
        public int Votes;
        public int? PreviousVotes;
        public decimal Share;
        public bool IsElected;
        public bool IsElectedConfirmed;
        public bool IsMF;

        public string VotesFormatted
        {
            get
            {
                // Danish grouping uses a dot, so Votes 1234567 becomes "1.234.567", and 0 becomes
                // "0" because of the final 0 in the pattern.
                return Votes.ToString("#,##0", new CultureInfo("da-DK"));
            }
        }

    }

    public class PartyResult
    {
        public int ID;
        public string Name;
        public string Letter;
        public string ShortName;
        public string ListForm;
        public decimal DeviationPercent;
        public decimal SharePercent;
        public int Mandates;
        public int MandateDeviation;
        public int Votes;
    }

    public class PromotedElected
    {
        public string Name;
        public ElectionType Election;
        public AreaType AreaType;
        public int ID;

        public IEnumerable<Candidate> Elected;
    }

    public class Result
    {
        public ElectionType ElectionType;
        public AreaType AreaType;
        public int ID;
        public string Name;

        public ResultType ResultType;
        public int ResultSequence;
        public DateTime ResultGenerated;

        /// <summary>
        /// Starts as an empty object, so reading its fields is possible even when the data has no
        /// metrics.
        /// </summary>
        public VoteMetrics Metrics = new VoteMetrics();

        public BlockSplit BlockSplit;
        public IEnumerable<PartyResult> Results;

        public string PubChannel {
            // Joins a fixed prefix, the area type name and the ID, then lowercases the result;
            // Storkreds with ID 3 gives "fv2015-storkreds-3".
            get { return string.Join("-", new[] { "fv2015", AreaType.ToString(), ID.ToString() }).ToLower(); }
        }

         /// <summary>
         /// Gives the letter of the party with the highest SharePercent. When ResultType is Nulvalg
         /// or Results is empty, it gives "Unknown". OrderByDescending is stable, so on equal
         /// shares the party listed first wins.
         /// </summary>
         public string DominantParty {
            get
            {
                var dominantParty = "Unknown";
                if (ResultType != ResultType.Nulvalg)
                {
                    var top = Results.OrderByDescending(a => a.SharePercent).FirstOrDefault();
                    if (top != null)
                    {
                        dominantParty = top.Letter;
                    }
                }
                return dominantParty;
            }
        }

        public override string ToString()
        {
            return ElectionType + " " + AreaType + " " + ID;
        }
    }

    public class VoteMetrics
    {
        public int Counted;
        public decimal CountedPercent;
        public int Blank;
        public int Spoilt;

        public int Eligable;
        public int Turnout;
        public decimal TurnoutPercent;

    }

}
