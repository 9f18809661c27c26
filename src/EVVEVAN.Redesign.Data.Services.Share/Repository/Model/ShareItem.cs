/*
 * Holds one shared item from the stats service: its title, links, timestamps and share count.
 */
using System;

namespace EVVEVAN.Redesign.Data.Services.Share.Repository.Model
{
    public class ShareItem
    {
        public string Title { get; set; }
        public string Url { get; set; }
        public string TeaserImageUrl { get; set; }
        public DateTime Created { get; set; }
        /// <summary>
        /// Published is nullable, unlike Created, so an item may have no publish time.
        /// </summary>
        public DateTime? Published { get; set; }
        public int Shares { get; set; }
    }
}
