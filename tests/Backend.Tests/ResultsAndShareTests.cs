/*
 * Reads election results and share statistics over HTTP from addresses taken from the test config
 * or a fixed local URL, then asserts on the exact parsed values. A share query combines a base
 * URL, a list of services and an hours limit. Argument checks are tested separately.
 */
using System;
using System.Configuration;
using System.Linq;
using EVVEVAN.FV2016.Data.Results;
using EVVEVAN.FV2016.Data.Results.Models.banner;
using EVVEVAN.Redesign.Data.Services.Share.Repository;
using Xunit;

namespace EVVEVAN.Backend.Tests
{
    /// <summary>
    /// Election results and share statistics against the HTTP stand-in (stubs/HttpFeeds on 127.0.0.1:9200, started by stubs/start.sh).
    /// </summary>
    public class ResultsAndShareTests
    {
        private const string ShareServiceUrl = "http://127.0.0.1:9200/share";

        private static ResultsRepository Results()
        {
            return new ResultsRepository(ConfigurationManager.AppSettings["ResultsDataUrl"]);
        }

        [Fact]
        public void CandidatesByGreaterConstituencyReturnsEveryPartysCandidates()
        {
            // Party letter and candidate ID are joined and then sorted, so the check ignores the
            // order in which the repository returns candidates.
            var candidates = Results().CandidatesByGreaterConstituency(1);

            Assert.Equal(new[] { "A1", "A2", "V3" }, candidates.Select(c => c.PartyLetter + c.CandidateID).OrderBy(s => s));
        }

        [Fact]
        public void GetBannerDataReadsTheResults()
        {
            var banner = Results().GetBannerData();
            // Single requires exactly one row per area type, so a second country-level or
            // Storkreds row in the served data fails the test here.
            var country = banner.Results.Single(r => r.AreaType == AreaType.Landet);
            var copenhagen = banner.Results.Single(r => r.AreaType == AreaType.Storkreds);

            Assert.Equal(BannerMode.Ongoing, banner.CurrentMode);
            Assert.Equal("A", country.DominantParty);
            Assert.Equal("Unknown", copenhagen.DominantParty);
            Assert.Equal("fv2015-storkreds-1", copenhagen.PubChannel);
            Assert.Equal("12.345", banner.Elected.Single().Elected.Single().VotesFormatted);
        }

        [Fact]
        public void GetShareItemsReturnsItemsUnderBaseUrlWithinMaxHoursWithSharesSummed()
        {
            var repository = new ShareStatsRepository(ShareServiceUrl);
            new ShareStatsRepository("http://127.0.0.1:9200/elsewhere");

            var items = repository.GetShareItems("http://127.0.0.1/valg/", new[] { "facebook", "twitter" }, 48);

            // Titles and share counts are both compared as ordered sequences, so the order of the
            // repository's results is asserted as well.
            Assert.Equal(new[] { "Valget er udskrevet", "Partilederrunden" }, items.Select(i => i.Title));
            Assert.Equal(new[] { 15, 7 }, items.Select(i => i.Shares));
        }

        [Fact]
        public void EmptyServicesOrServiceUrlThrowArgumentNullException()
        {
            // An empty service array is rejected by GetShareItems, while an empty service URL is
            // rejected by the constructor. Both must throw ArgumentNullException specifically, not
            // a plain ArgumentException.
            Assert.Throws<ArgumentNullException>(() => new ShareStatsRepository(ShareServiceUrl).GetShareItems("http://127.0.0.1/valg/", new string[0], 48));
            Assert.Throws<ArgumentNullException>(() => new ShareStatsRepository(""));
        }
    }
}
