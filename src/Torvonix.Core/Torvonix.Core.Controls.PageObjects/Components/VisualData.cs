/*
 * Page object for a visual data widget that reads its displayed color, value, percentage, delta
 * and delta percentage from attributes on an inner element. Each read first takes the wrapper's
 * numeric data-type to learn which visual kind is shown, then picks that kind's wrapper class and
 * reads the attribute from it. With forceWaitForChange set, a read polls for up to five seconds
 * until the text, with spaces removed, equals the expected value, then reads once more. The label
 * checks only test whether tagged label elements exist under the root.
 */
using System;
using Torvonix.Core.PageObjects;
using OpenQA.Selenium;

namespace Torvonix.Core.Controls.PageObjects.Components
{
    public class VisualData : BasePageObject
    {
        /// <summary>
        /// Default palette colors in rgb text form, written with no spaces after the commas.
        /// </summary>
        public static readonly string RED_COLOR_DEFAULT = "rgb(234,66,50)";
        public static readonly string YELLOW_COLOR_DEFAULT = "rgb(249,200,51)";
        public static readonly string GREEN_COLOR_DEFAULT = "rgb(80,180,80)";
        public static readonly string BLUE_COLOR_DEFAULT = "rgb(20,169,250)";

        public static string Selector { get => "torvonix-core-controls-visualData"; }

        public VisualData(PageContext context) : base(context)
        {
        }

        /// <summary>
        /// Gets the <see cref="VisualDataType"/> of the component.
        /// </summary>
        /// <returns>The <see cref="VisualDataType"/> of the component.</returns>
        public VisualDataType GetVisualDataType()
        {
            // The attribute holds the enum ordinal as text. A missing attribute comes back null,
            // which Convert.ToInt16 turns into 0 (Number); non-numeric text makes it throw.
            return (VisualDataType) Convert.ToInt16(WaitFor(By.CssSelector("div.torvonix-core-controls-visual-data-wrapper"), RootElement).GetAttribute("data-type"));
        }

        public string GetCurrentColor(bool forceWaitForChange = false, string expectedColorToWait = null)
        {
            // Wrapped in a lambda so that WaitForFieldChange can call it repeatedly, with each
            // call locating the inner element again.
            Func<string> getColor = () =>
            {
                return WaitFor<string>((driver) =>
                {
                    return FindVisualDataTypeElement().GetAttribute("current-color");
                });
            };

            if (forceWaitForChange)
            {
                // Pauses for one second before polling; the other getters start polling at once.
                System.Threading.Thread.Sleep(1000);
                // expectedColorToWait is trimmed inside WaitForFieldChange, so it must be supplied
                // whenever forceWaitForChange is true.
                return WaitForFieldChange(getColor, expectedColorToWait);
            }
            else
            {
                return getColor();
            }
        }

        /// <summary>
        /// Extract the value from the text field of the visual data.
        /// </summary>
        /// <returns>The value of the Visual Data control.</returns>
        public double GetValue(bool forceWaitForChange = false, double expectedValueToWait = 0)
        {
            Func<string> getValue = () =>
            {
                return WaitFor<string>((driver) =>
                {
                    return FindVisualDataTypeElement().GetAttribute("value-text");
                });
            };

            if (forceWaitForChange)
            {
                // The expected double is compared as text, not as a number. For example 12.5 waits
                // for "12.5" in the current culture's format, so a displayed "12.50" would not
                // match. With the default, the method waits for "0".
                return double.Parse(WaitForFieldChange(getValue, expectedValueToWait.ToString()));
            }
            else
            {
                // double.Parse uses the current culture and throws if the attribute is null or not
                // numeric.
                return double.Parse(getValue());
            }
        }

        /// <summary>
        /// Extract the percentage from the text field of the visual data.
        /// </summary>
        /// <returns>The percentage of the Visual Data control.</returns>
        public double GetPercentage(bool forceWaitForChange = false, double expectedDeltaPercentageToWait = 0)
        {
            Func<string> getPercentage = () =>
            {
                return WaitFor<string>((driver) =>
                {
                    return FindVisualDataTypeElement().GetAttribute("percentage-text");
                });
            };

            if (forceWaitForChange)
            {
                return double.Parse(this.WaitForFieldChange(getPercentage, expectedDeltaPercentageToWait.ToString()));
            }
            else
            {
                return double.Parse(getPercentage());
            }
        }

        /// <summary>
        /// Reads delta-text as a double, with the same optional exact-text wait as GetValue.
        /// </summary>
        public double GetDelta(bool forceWaitForChange = false, double expectedDeltaToWait = 0)
        {
            Func<string> getDelta = () =>
            {
                return WaitFor<string>((driver) =>
                {
                    return FindVisualDataTypeElement().GetAttribute("delta-text");
                });
            };

            if (forceWaitForChange)
            {
                return double.Parse(this.WaitForFieldChange(getDelta, expectedDeltaToWait.ToString()));
            }
            else
            {
                return double.Parse(getDelta());
            }
        }

        /// <summary>
        /// Reads delta-percentage-text as a double, with the same optional exact-text wait as
        /// GetValue.
        /// </summary>
        public double GetDeltaPercentage(bool forceWaitForChange = false, double expectedDeltaPercentageToWait = 0)
        {
            Func<string> getDeltaPercentage = () =>
            {
                return WaitFor<string>((driver) =>
                {
                    return FindVisualDataTypeElement().GetAttribute("delta-percentage-text");
                });
            };

            if (forceWaitForChange)
            {
                return double.Parse(WaitForFieldChange(getDeltaPercentage, expectedDeltaPercentageToWait.ToString()));
            }
            else
            {
                return double.Parse(getDeltaPercentage());
            }
        }

        /// <summary>
        /// Method that indicates if the Visual Data Primary Label exists or not.
        /// </summary>
        /// <returns>True if the Visual Data contains a Primary Label, false otherwise</returns>
        public bool HasPrimaryLabel()
        {
            // Starts true and is cleared either by a null result or by any exception. Selenium's
            // FindElement throws when nothing matches, so the catch is the usual path for a
            // missing label.
            var hasPrimaryLabel = true;

            try
            {
                var primaryLabel = RootElement.FindElement(By.CssSelector("[data-tag='primary-label']"));

                if (primaryLabel == null)
                    hasPrimaryLabel = false;
            }
            catch
            {
                hasPrimaryLabel = false;
            }

            return hasPrimaryLabel;
        }

        /// <summary>
        /// Method that indicates if the Visual Data Secondary Label exists or not.
        /// </summary>
        /// <returns>True if the Visual Data contains a Secondary Label, false otherwise</returns>
        public bool HasSecondaryLabel()
        {
            var hasSecondaryLabel = true;

            try
            {
                // The search covers all descendants of the root, not only its direct children.
                var secondaryLabel = RootElement.FindElement(By.CssSelector("[data-tag='secondary-label']"));

                if (secondaryLabel == null)
                    hasSecondaryLabel = false;
            }
            catch
            {
                hasSecondaryLabel = false;
            }

            return hasSecondaryLabel;
        }

        /// <summary>
        /// Polls the getter through WaitFor, with a five-second timeout, until both strings match
        /// after trimming and removing spaces; for example " 1 234 " matches "1234". It then calls
        /// the getter once more and returns that fresh reading, which may differ from the one that
        /// matched.
        /// </summary>
        private string WaitForFieldChange(Func<string> getFieldValueFunc, string expectedValueToWait)
        {
            WaitFor((driver) =>
            {
                var currentValue = getFieldValueFunc();
                // Trim all whitespaces from the both strings
                currentValue = currentValue.Trim();
                // Reassigning the captured parameter keeps the normalized form across polls;
                // repeating the trim on later polls changes nothing.
                expectedValueToWait = expectedValueToWait.Trim();

                // Remove all whitespaces from the string.
                expectedValueToWait = expectedValueToWait.Replace(" ", string.Empty);
                // Only the plain space character is removed, so tabs or non-breaking spaces inside
                // the text still count in the comparison.
                currentValue = currentValue.Replace(" ", string.Empty);

                return String.Equals(expectedValueToWait, currentValue);
            }, new TimeSpan(0, 0, 0, 5));

            return getFieldValueFunc();
        }

        /// <summary>
        /// Finds the Visual Data Element that is applied to the VisualData.
        /// </summary>
        /// <returns></returns>
        private IWebElement FindVisualDataTypeElement()
        {
            // Each lookup reads data-type again, so every attribute read waits for two elements.
            var dataType = this.GetVisualDataType();
            var selector = "";

            // Several kinds share one wrapper class: the four number and delta kinds, the bullet
            // and linear gauges, and the half and full circles.
            if (dataType == VisualDataType.Number || dataType == VisualDataType.Delta || dataType == VisualDataType.DeltaIndicator || dataType == VisualDataType.NumberDelta)
            {
                selector = "torvonix-core-controls-visual-data-number-delta-wrapper";
            }
            else if (dataType == VisualDataType.RadialGauge)
            {
                selector = "torvonix-core-controls-visual-data-radial-gauge-wrapper";
            }
            else if (dataType == VisualDataType.BulletGauge || dataType == VisualDataType.LinearGauge)
            {
                selector = "torvonix-core-controls-visual-data-linear-gauge-wrapper";
            }
            else if (dataType == VisualDataType.ProgressBar)
            {
                selector = "torvonix-core-controls-visual-data-progress-bar-wrapper";
            }
            else if (dataType == VisualDataType.VerticalBar)
            {
                selector = "torvonix-core-controls-visual-data-vertical-bar-wrapper";
            }
            else if (dataType == VisualDataType.HalfCircle || dataType == VisualDataType.FullCircle)
            {
                selector = "torvonix-core-controls-visual-data-circular-progress-bar-wrapper";
            }
            else if (dataType == VisualDataType.Thermometer)
            {
                selector = "torvonix-core-controls-visual-data-circular-thermometer-wrapper";
            }

            // The wrapper class is matched anywhere below the root. A data-type outside the enum's
            // range matches no branch and leaves the selector empty.
            return WaitFor((driver) => RootElement.FindElement(By.CssSelector("." + selector)));
        }
    }
}
