/*
 * Holds a headline with a sequence of items, each item carrying only its publication time.
 */
using System;
using System.Collections.Generic;

namespace EVVEVAN.Web.UI.Model
{
    public class ArticleList
    {
        public string Headline;
        public IEnumerable<ArticleListItem> Items;
    }

    public class ArticleListItem
    {
        public DateTime Published;
    }
}
