/*
 * Drives a folder browser built on a column view. Folders are read and picked by column index, and
 * a path picks one folder per column in order. Folder actions sit in a more-options dropdown. The
 * column view and dropdown page objects are created anew on each property access. Reading folders
 * first waits for loading to stop and then pauses for half a second.
 */
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    public class FolderExplorer : BasePageObject
    {
        
        private ColumnView ColumnView
        {
            get
            {
                return CreatePageObject<ColumnView>();
            }
        }

        private MoreOptionsDropdown MoreOptionsDropDown
        {
            get
            {
                return CreatePageObject<MoreOptionsDropdown>();
            }
        }

        public static string Selector
        {
            get { return "torvonix-core-controls-folder-explorer"; }
        }

        public int NumberOfActions { get { return MoreOptionsDropDown.NumberOfOptions; } }

        public FolderExplorer(PageContext context) : base(context) { }

        public IEnumerable<ColumnViewRow> GetCurrentFolders(int columnIndex)
        {
            WaitForLoadingStop();
            // This fixed 500 ms pause runs on every read, including each IsFolderAvailable and
            // GetCurrentParentFolder call.
            Thread.Sleep(500);
            return this.ColumnView.GetColumn(columnIndex).GetColumnViewRows();
        }

        public string GetCurrentParentFolder(int columnIndex)
        {
            // Returns the label of the first row in the column, or null when the column has no
            // rows.
            return GetCurrentFolders(columnIndex).FirstOrDefault()?.Label;
        }

        public void SelectFolder(int columnIndex, string folderName)
        {
            this.ColumnView.SelectRowByLabel(columnIndex, folderName);
        }

        public void SelectByPath(string[] path)
        {
            // Path element i is chosen in column i, in order; for example {"Root", "Sub"} selects
            // Root in column 0 and then Sub in column 1.
            for(int i = 0; i < path.Length; i++)
            {
                this.SelectFolder(i, path[i]);
            }
        }

        public bool IsFolderAvailable(int columnIndex, string folderName)
        {
            return (from folder in this.GetCurrentFolders(columnIndex) where folder.Label == folderName select folder).Any();
            
        }

        public void GoBack()
        {
            var back = WaitForClickable(By.CssSelector("div[class='go-back-control push-right border-bottom selectable']"));
            if(back != null)
            {
                Click(back);
            }
        }

        public void ClickAllElementsButton()
        {
            var allElementsBtn = WaitForClickable(By.CssSelector("section[element-role='all-elements']"));
            if (allElementsBtn != null)
            {
                allElementsBtn.Click();
            }
        }

        public List<FolderExplorerAction> GetActions()
        {
            List<FolderExplorerAction> actions = new List<FolderExplorerAction>();
            // Searches the whole page through Driver rather than within this component. An action
            // counts as enabled only when it has no disabled attribute at all.
            foreach(var action in Driver.FindElements(By.CssSelector("div[class='folder-action']")).ToList())
            {
               actions.Add(new FolderExplorerAction(
                    action.FindElement(By.CssSelector("div")).Text,
                    action.GetAttribute("disabled") == null,
                    action));
            }
            return actions;
        }

        public void ClickAction(FolderExplorerAction action)
        {
            // Opens the more-options dropdown first, then clicks the element held by the action.
            MoreOptionsDropDown.Click();
            action.Element.Click();
        }

        public void ExpandActions()
        {
            MoreOptionsDropDown.Click();
        }

        public void ClickAction(int index)
        {
            MoreOptionsDropDown.Select(index);
        }

    }
}
