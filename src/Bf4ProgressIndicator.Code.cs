/*
 * A WPF control that follows a Value inside a Minimum to Maximum range and switches between three
 * shared styles according to which third of the range the value falls in. Each Value change and
 * each template application runs ProgressChanged. That method raises ValueChanged and picks the
 * style. When the style changes or a template is applied, it also stops the four prompt
 * storyboards, reads the template parts again and restarts them.
 */
namespace NORVIFEN.Wpf.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;

    [TemplatePart(Name = "PART_Prompt3", Type = typeof(Rectangle))]
    [TemplatePart(Name = "PART_StoryBoard", Type = typeof(Storyboard))]
    [TemplatePart(Name = "PART_StoryBoard2", Type = typeof(Storyboard))]
    [TemplatePart(Name = "PART_StoryBoard3", Type = typeof(Storyboard))]
    [TemplatePart(Name = "PART_StoryBoard1", Type = typeof(Storyboard))]
    [TemplatePart(Name = "PART_Prompt", Type = typeof(Rectangle))]
    [TemplatePart(Name = "PART_Prompt1", Type = typeof(Rectangle))]
    [TemplatePart(Name = "PART_Prompt2", Type = typeof(Rectangle))]
    public partial class Bf4ProgressIndicator : Control
    {
        #region Public Properties

        public static readonly DependencyProperty PromptColorProperty =
            DependencyProperty.Register("PromptColor", typeof(Color), typeof(Bf4ProgressIndicator),
                new PropertyMetadata(Colors.White));
        public Color PromptColor
        {
            get { return (Color)GetValue(PromptColorProperty); }
            set { SetValue(PromptColorProperty, value); }
        }
        /// <summary>
        /// Maximum and Minimum have no change callbacks, so changing either one does not pick a new
        /// style until Value changes or a template is applied.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(double), typeof(Bf4ProgressIndicator), new PropertyMetadata(100.0));

        public double Maximum
        {
            get
            {
                return (double)GetValue(MaximumProperty);
            }
            set
            {
                SetValue(MaximumProperty, value);
            }
        }

        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(double), typeof(Bf4ProgressIndicator), new PropertyMetadata(0.0));

        public double Minimum
        {
            get
            {
                return (double)GetValue(MinimumProperty);
            }
            set
            {
                SetValue(MinimumProperty, value);
            }
        }

        /// <summary>
        /// The change callback sends every Value change through ProgressChanged, which raises
        /// ValueChanged and picks the style again.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(Bf4ProgressIndicator),
            new PropertyMetadata(0.0, (o, e) => ((Bf4ProgressIndicator)o).ProgressChanged(o, e)));
        public double Value
        {
            get
            {
                return (double)GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty, value);
            }
        }

        /// <summary>
        /// These are static, so all instances share the three styles, and each constructor
        /// overwrites them with newly loaded ones.
        /// </summary>
        private static Style style1;
        private static Style style2;
        private static Style style3;

        /// <summary>
        /// The prompt rectangles found in this instance's current template.
        /// </summary>
        private Rectangle partPrompt;
        private Rectangle partPrompt1;
        private Rectangle partPrompt2;
        private Rectangle partPrompt3;

        /// <summary>
        /// These are kept between calls so ProgressChanged can stop the storyboards it began on the
        /// rectangles found last time, before it reads the parts again.
        /// </summary>
        private Storyboard promptStoryboard;
        private Storyboard promptStoryboard1;
        private Storyboard promptStoryboard2;
        private Storyboard promptStoryboard3;
        #endregion

        #region Public Events

        protected void ProgressChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A default DependencyPropertyChangedEventArgs has null old and new values; both then
            // report the current Value.
            OnValueChanged(new RoutedPropertyChangedEventArgs<double>(e.OldValue != null ? (double)e.OldValue : Value, e.NewValue != null ? (double)e.NewValue : Value));
            // The range is split into thirds. With Minimum 0 and Maximum 100 the bounds are about
            // 33.33 and 66.67, so Value 20 gives style1, 50 gives style2 and 80 gives style3. A
            // value exactly on a bound gets style2. When Maximum equals Minimum, only values below
            // or above that point leave style2.
            var priorStyle = Style;
            var diff = (Maximum - Minimum);
            Style =  Value < (Minimum + diff / 3) ? style1  : Value > (Maximum - diff / 3) ? style3 : style2;

            // Storyboards are only stopped and restarted when the style actually changes or the
            // template was applied (null Property), so small value steps inside one third leave the
            // blinking running.
            if (priorStyle == Style && e.Property != null) return;
            // Each storyboard is stopped on the same rectangle it was begun on, since a
            // controllable storyboard is reached through that object.
            if (promptStoryboard != null && partPrompt != null)
                promptStoryboard.Stop(partPrompt);
            if (promptStoryboard1 != null && partPrompt1 != null)
                promptStoryboard1.Stop(partPrompt1);
            if (promptStoryboard2 != null && partPrompt2 != null)
                promptStoryboard2.Stop(partPrompt2);
            if (promptStoryboard3 != null && partPrompt3 != null)
                promptStoryboard3.Stop(partPrompt3);

            // The parts are read again after the style switch because the new style may bring a
            // different template. A missing storyboard or rectangle leaves its pair unstarted.
            promptStoryboard = GetTemplateChild("PART_StoryBoard") as Storyboard;
            promptStoryboard1 = GetTemplateChild("PART_StoryBoard1") as Storyboard;
            promptStoryboard2 = GetTemplateChild("PART_StoryBoard2") as Storyboard;
            promptStoryboard3 = GetTemplateChild("PART_StoryBoard3") as Storyboard;
            partPrompt = GetTemplateChild("PART_Prompt") as Rectangle;
            partPrompt1 = GetTemplateChild("PART_Prompt1") as Rectangle;
            partPrompt2 = GetTemplateChild("PART_Prompt2") as Rectangle;
            partPrompt3 = GetTemplateChild("PART_Prompt3") as Rectangle;
            
            // Passing true makes each storyboard controllable, which the Stop calls on the next
            // restart depend on.
            if (promptStoryboard != null && partPrompt != null)
            {
                promptStoryboard.Begin(partPrompt, true);
            }
            if (promptStoryboard1 != null && partPrompt1 != null)
            {
                promptStoryboard1.Begin(partPrompt1, true);
            }
            if (promptStoryboard2 != null && partPrompt2 != null)
            {
                promptStoryboard2.Begin(partPrompt2, true);
            }
            if (promptStoryboard3 != null && partPrompt3 != null)
            {
                promptStoryboard3.Begin(partPrompt3, true);
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // A default args object has a null Property, so the storyboards always restart for the
            // new template. ValueChanged is also raised, with old and new both equal to Value.
            ProgressChanged(this, new DependencyPropertyChangedEventArgs());
        }

        public event RoutedPropertyChangedEventHandler<double> ValueChanged;

        #endregion

        #region Protected Methods

        protected virtual void OnValueChanged(RoutedPropertyChangedEventArgs<double> e)
        {
            // Copying the delegate to a local means the null check and the call use the same
            // delegate, even if a subscriber detaches in between.
            var handler = ValueChanged;
            if (handler != null)
                handler(this, e);
        }

        #endregion
    }
}
