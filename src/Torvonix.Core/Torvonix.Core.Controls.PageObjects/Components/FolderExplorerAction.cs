/*
 * Holds an action's name, enabled flag and web element, all set once through the constructor.
 */
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;

public class FolderExplorerAction
{
	public string Name;

	public bool IsEnabled;

	public IWebElement Element;

	public FolderExplorerAction(string name, bool isEnabled, IWebElement element)
	{
		this.Name = name;
		this.IsEnabled = isEnabled;
		this.Element = element;
	}
}
