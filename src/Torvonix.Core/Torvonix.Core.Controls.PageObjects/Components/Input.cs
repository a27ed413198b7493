/*
 * Reads and writes a form input whose value type is T, choosing the method by T's type code.
 * Numbers, booleans, dates and string arrays are handed to a matching component page object
 * created over the same root, and that component does the actual get or set. Strings, Uri and
 * other simple types go straight to the inner input element. The getter also falls back to the raw
 * value attribute when the inner input is disabled, converting it with invariant culture, while
 * the setter has no such check.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    /// <summary>
    /// Class that represents a Torvonix Input 
    /// </summary>
    public class Input<T> : BasePageObject, IInput<T>
    {
        /// <summary>
        /// Gets the html selector of the component.
        /// </summary>
        public static string Selector
        {
            get { return "torvonix-core-controls-input"; }
        }

        /// <summary>
        /// Is the input element enabled 
        /// </summary>
        private bool IsEnabled
        {
            get
            {
                return RootElement.FindElement(By.CssSelector("input")).Enabled;
            }
        }

        /// <summary>
        /// Type check whether its an Input element or not.
        /// </summary>
        private bool IsTypeInput
        {
            get { return ElementExistsInDom(By.CssSelector("input")); }
        }

        /// <summary>
        /// Sets or gets the Input value
        /// </summary>
        public T Value
        {
            get
            {
                Type type = null;

                // A disabled inner input leaves type null, so its value is read as text instead of
                // through the component; with no inner input at all, the component path is always
                // tried.
                if (!IsTypeInput || IsEnabled)
                {
                    type = GetPageObjectTypeFromType(typeof(T), RootElement);
                }

                if (type == null)
                {
                    // A string comes back unchanged, and any value that cannot be converted comes
                    // back as default(T) through HandleParse.
                    return HandleParse(RootElement.FindElement(By.CssSelector("input")).GetAttribute("value"));
                }

                return CreatePageObject<IInput<T>>(type).Value;
            }
            set
            {
                // Unlike the getter, the component is chosen whether or not the inner input is
                // enabled.
                Type type = GetPageObjectTypeFromType(typeof(T), RootElement);
                if (type == null)
                {
                    RootElement.FindElement(By.CssSelector("input")).Clear();
                    // Invariant formatting sends a double 1.5 as "1.5" whatever the thread
                    // culture.
                    RootElement.FindElement(By.CssSelector("input")).SendKeys(Convert.ToString(value, CultureInfo.InvariantCulture));
                    return;
                }

                IInput<T> component = CreatePageObject<IInput<T>>(type);
                component.Value = value;
            }
        }

        /// <summary>
        /// Input Constructor 
        /// </summary>
        public Input(PageContext context)
            : base(context)
        { }

        /// <summary>
        /// Returns the datatype in use.
        /// </summary>
        /// <param name="type">Type value is inherited</param>
        /// <param name="rootElement">Root element is inherited</param>
        /// <returns>Type value returned based on the datatype</returns>
        public static Type GetPageObjectTypeFromType(Type type, IWebElement rootElement)
        {
            // String, Double and other unlisted type codes fall to default and return null, which
            // means plain text entry.
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.Decimal:
                    return typeof(Spinner<T>);
                case TypeCode.Boolean:
                    // Booleans can render as either control, so the root is searched for a
                    // CheckBox tag, and Switch is assumed otherwise.
                    if (rootElement.FindElements(By.CssSelector(CheckBox.Selector)).Count > 0)
                        return typeof(CheckBox);
                    else
                        return typeof(Switch);
                case TypeCode.DateTime:
                    return typeof(DateTimePicker);
                case TypeCode.Object:
                    if (type.Equals(typeof(string[])))
                        return typeof(MultiStringInput);
                    if (type.Equals(typeof(Uri)))
                        return null;
                    // Any other reference type has no mapping and throws, from both the getter and
                    // the setter.
                    throw new NotImplementedException();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Generic parser helper method
        /// </summary>
        private T HandleParse(object value)
        {
            try
            {
                // Uri is handled separately because it is not IConvertible, so Convert.ChangeType
                // cannot build it; RelativeOrAbsolute also accepts paths like "/home".
                if (typeof(T) == typeof(Uri))
                    return (T)(object)new Uri((string)value, UriKind.RelativeOrAbsolute);
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch
            {
                // Conversion failures are traced and swallowed, so "abc" read as int yields 0
                // rather than an exception.
                Trace.WriteLine(string.Format("Error converting value '{0}' in '{1}'", value ?? "null", RootElement.TagName));
            }

            return default(T);
        }
    }
}
