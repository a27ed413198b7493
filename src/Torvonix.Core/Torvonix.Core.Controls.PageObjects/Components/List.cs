/*
 * Exposes a list component's items and search box. Items waits until its select list page object
 * can be created, while SearchBox is created without waiting.
 */
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using System.Collections.Generic;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    public class List : BasePageObject
    {
        public static string Selector
        {
            get { return "torvonix-core-controls-list"; }
        }

        public SelectList Items { get {return WaitFor(_ => CreatePageObject<SelectList>()); } }

        public SearchBox SearchBox { get { return CreatePageObject<SearchBox>(); } }

        public List(PageContext context) : base(context) { }
    }
}
