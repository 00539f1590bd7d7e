/*
 * Checks the control library without running WPF in two ways: the built net48 assembly must embed
 * the compiled theme, and the theme's source XAML must give each of three keyed styles a template
 * with named prompt rectangles and storyboards. Both tests find files by walking up from the test
 * output folder to the repository root. They therefore need src beside tests, and the library
 * built in the same configuration as the tests.
 */
namespace NORVIFEN.Wpf.Controls.Tests
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Resources;
    using System.Xml.Linq;
    using Xunit;

    /// <summary>
    /// WPF does not run here: these read the built library and its theme file, and create no WPF object.
    /// </summary>
    public class ThemeTests
    {
        #region Private Fields

        // tests/bin/<Configuration>/net10.0
        private static readonly DirectoryInfo Output = new DirectoryInfo(AppContext.BaseDirectory);
        /// <summary>
        /// Four steps up from net10.0 pass the configuration folder, bin and tests to reach the
        /// root.
        /// </summary>
        private static readonly string Root = Output.Parent.Parent.Parent.Parent.FullName;

        /// <summary>
        /// Elements are in the presentation namespace, while x:Key and x:Name attributes are in the
        /// XAML language namespace, so each lookup must use the matching one.
        /// </summary>
        private static readonly XNamespace Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        #endregion

        #region Public Methods

        [Fact]
        public void LibraryCarriesTheThemeTheConstructorLoads()
        {
            // Output.Parent.Name is the test configuration, e.g. Debug, so the library is looked
            // for in that same configuration's net48 folder.
            var library = Assembly.LoadFile(Path.Combine(Root, "src", "bin", Output.Parent.Name, "net48", "Bf4ProgressIndicator.dll"));
            using (var reader = new ResourceReader(library.GetManifestResourceStream("Bf4ProgressIndicator.g.resources")))
            {
                // The theme is compiled to BAML and stored under a lower-cased path, not under its
                // source .xaml name.
                Assert.Contains("themes/bf4progressindicatorstyle.baml", reader.Cast<DictionaryEntry>().Select(entry => (string)entry.Key));
            }
        }

        [Fact]
        public void EachLookTemplatesAllPartsAndPaintsPromptsWithPromptColor()
        {
            var theme = XDocument.Load(Path.Combine(Root, "src", "Themes", "Bf4ProgressIndicatorStyle.xaml"));
            foreach (var key in new[] { "Bf4ProgressIndicatorStyle1", "Bf4ProgressIndicatorStyle2", "Bf4ProgressIndicatorStyle3" })
            {
                // Fails if the key is missing or used by more than one top-level Style.
                var style = Assert.Single(theme.Root.Elements(Presentation + "Style"), element => (string)element.Attribute(Xaml + "Key") == key);
                Assert.Equal("local:Bf4ProgressIndicator", (string)style.Attribute("TargetType"));
                var template = style.Descendants(Presentation + "ControlTemplate").Single();
                // The empty suffix stands for the unnumbered PART_Prompt and PART_StoryBoard, so
                // each template must hold four of each.
                foreach (var suffix in new[] { "", "1", "2", "3" })
                {
                    var prompt = Assert.Single(template.Descendants(Presentation + "Rectangle"), element => (string)element.Attribute(Xaml + "Name") == "PART_Prompt" + suffix);
                    // Binding to the templated control's PromptColor makes a change to that
                    // property repaint all four prompts.
                    Assert.Equal("{Binding PromptColor, RelativeSource={RelativeSource TemplatedParent}}", (string)prompt.Descendants(Presentation + "SolidColorBrush").Single().Attribute("Color"));
                    var storyboard = Assert.Single(template.Descendants(Presentation + "Storyboard"), element => (string)element.Attribute(Xaml + "Name") == "PART_StoryBoard" + suffix);
                    // Names inside a Resources dictionary are not registered, so GetTemplateChild would not find it there.
                    Assert.DoesNotContain(storyboard.Ancestors(), ancestor => ancestor.Name.LocalName.EndsWith(".Resources"));
                    Assert.Equal("Forever", (string)storyboard.Attribute("RepeatBehavior"));
                    // Exactly one child animation is allowed, and it must target Opacity.
                    Assert.Equal("Opacity", (string)storyboard.Elements().Single().Attribute("Storyboard.TargetProperty"));
                }
            }
        }

        #endregion
    }
}
