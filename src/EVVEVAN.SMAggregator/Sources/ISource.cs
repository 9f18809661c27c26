using System.Collections.Generic;
using System.Linq;

namespace EVVEVAN.SMAggregator.Sources
{
    using EVVEVAN.SMAggregator.Model;
    using EVVEVAN.Web.UI.Model;
    
    /// <summary>
    /// Contract for a feed source: feeds are registered by url, synced, then aggregated into
    /// articles and posts. RetrieveFeed defaults forced to false, so callers that omit it take the
    /// non-forced path.
    /// </summary>
    public interface ISource
    {
        /// <summary>
        /// Add a new Feed based on the publication url
        /// </summary>
        void AddFeed(string url);

        /// <summary>
        /// Update the articles of newly published items
        /// </summary>
        /// <param name="forced">Needed if ignoring the cache or an article was deleted</param>
        void SyncFeeds(bool forced);

        /// <summary>
        /// Retrieves only the atoms corresponding to an aritlce from a given Feed
        /// </summary>
        List<ArticleListItem> RetrieveFeed(Feed feed, bool forced = false);

        /// <summary>
        /// Groups up all entities from this source.
        /// </summary>
        ArticleList AggregateSources();

        /// <summary>
        /// Builds an aggregated list of all publicly available posts.
        /// </summary>
        List<Post> AggregatePosts();
    }
}
