/*
 * Draws one seven-segment character as a WPF user control. Seven Polygon shapes are created once
 * on a canvas, scaled to fit the control whenever its size changes, and filled with an on or off
 * color according to the character shown. The constructor builds the polygons after
 * InitializeComponent, and SizeChanged then drives UpdateSegmentGeometry, which lays out every
 * polygon from one integer unit derived from ActualWidth and ActualHeight. Changes to any of the
 * three colors or to DisplayCharacter go through UpdateSegmentColors, which first decodes the
 * character into seven on/off flags kept in _segmentFlags and then gives every polygon new
 * brushes. Geometry and color stay independent: a resize never recolors, and a recolor never moves
 * points.
 */
using System;
using System.Linq;

using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;

namespace WelraRo.Timers
{
    ////////////////////////////////////////////////////////////////////////////////
    /// CQClockSevenSegment
    /// 

    /// <summary>
    /// Interaction logic for CQClockSevenSegment.xaml
    /// </summary>
    /// 
    public partial class CQClockSevenSegment : UserControl
    {
        ///
        /// Public:
        /// 
        /// 
        /// Constants
        /// 
        public const string CLASS_NAME = "CQClockSevenSegment";

        /// <summary>
        /// Padding totals summed over both sides; half of each (5 and 2 with these values) is the
        /// Canvas.Left/Top origin of the character. These are mutable statics shared by every
        /// instance, and because UpdateSegmentGeometry only rewrites points when the quantized
        /// character size changes, a new value shows only after a resize that alters that size.
        /// </summary>
        public static int MINIMUM_PADDING_X = 10;
        public static int MINIMUM_PADDING_Y = 4;
        /// <summary>
        /// Size quantum: the character width is a multiple of this and the height a multiple of
        /// twice this. With 10, a 75-wide control gives (75-10)/10 = 6.5, truncated to 6, so a
        /// 60-wide character.
        /// </summary>
        public static int MINIMUM_SEGMENT_SIZE = 10;

        //
        // Bindable properties
        // 

        /// <summary>
        /// Stroke color for the clock's segments.
        /// </summary>
        /// 
        [Browsable(true)]
        [Bindable(true)]
        [Category("Appearence")]
        [Description("The segment's outline stroke bush.")]
        public Color SegmentStroke
        {
            get { return (Color)GetValue(SegmentStrokeProperty); }
            set { SetValue(SegmentStrokeProperty, value); }
        }
        /// <summary>
        /// Registered with AffectsRender and ColorInfoChanged, so setting it from code, a style or
        /// a binding repaints and rebuilds every segment's brushes; the stroke is used for lit and
        /// unlit segments alike.
        /// </summary>
        public static readonly DependencyProperty SegmentStrokeProperty =
           DependencyProperty.Register("SegmentStroke", 
               typeof(Color), typeof(CQClockSevenSegment),
               new FrameworkPropertyMetadata((Color)ColorConverter.ConvertFromString("#AAAAAA"),
                   FrameworkPropertyMetadataOptions.AffectsRender,
                   new PropertyChangedCallback(ColorInfoChanged)));

        /// <summary>
        /// Fill color for the "on" state of clock's segments.
        /// </summary>
        /// 
        [Browsable(true)]
        [Bindable(true)]
        [Category("Appearence")]
        [Description("The segment's fill bush for on segments.")]
        public Color SegmentFillOn
        {
            get { return (Color)GetValue(SegmentFillOnProperty); }
            set { SetValue(SegmentFillOnProperty, value); }
        }
        /// <summary>
        /// Fill for segments whose flag is true; changing it still rebuilds the brushes of all
        /// seven segments, not only the lit ones.
        /// </summary>
        public static readonly DependencyProperty SegmentFillOnProperty =
           DependencyProperty.Register("SegmentFillOn",
               typeof(Color), typeof(CQClockSevenSegment),
               new FrameworkPropertyMetadata((Color)ColorConverter.ConvertFromString("#000000"),
                   FrameworkPropertyMetadataOptions.AffectsRender,
                   new PropertyChangedCallback(ColorInfoChanged)));

        /// <summary>
        /// Fill color for the "off" state of clock's segments.
        /// </summary>
        /// 
        [Browsable(true)]
        [Bindable(true)]
        [Category("Appearence")]
        [Description("The segment's fill bush for off segments.")]
        public Color SegmentFillOff
        {
            get { return (Color)GetValue(SegmentFillOffProperty); }
            set { SetValue(SegmentFillOffProperty, value); }
        }
        /// <summary>
        /// Fill for unlit segments. Unlit segments are still drawn with this fill and the stroke,
        /// so the full figure stays outlined even when the character is a space.
        /// </summary>
        public static readonly DependencyProperty SegmentFillOffProperty =
           DependencyProperty.Register("SegmentFillOff",
               typeof(Color), typeof(CQClockSevenSegment),
               new FrameworkPropertyMetadata((Color)ColorConverter.ConvertFromString("#CCCCCC"),
                   FrameworkPropertyMetadataOptions.AffectsRender,
                   new PropertyChangedCallback(ColorInfoChanged)));

        /// <summary>
        /// Character shown by the clock's segments.
        /// </summary>
        /// 
        [Browsable(true)]
        [Bindable(true)]
        [Category("Appearence")]
        [Description("The character to display.")]
        public char DisplayCharacter
        {
            get { return (char)GetValue(DisplayCharacterProperty); }
            set { SetValue(DisplayCharacterProperty, value); }
        }
        /// <summary>
        /// Default is a space, which switches all seven segments off. The callback reruns the color
        /// path, because which fill each segment gets depends on the character.
        /// </summary>
        public static readonly DependencyProperty DisplayCharacterProperty =
           DependencyProperty.Register("DisplayCharacter",
               typeof(char), typeof(CQClockSevenSegment),
               new FrameworkPropertyMetadata(' ',
                   FrameworkPropertyMetadataOptions.AffectsRender,
                   new PropertyChangedCallback(CharacterChanged)));

        #region --- Bindable Property Delegates ---

        /// <summary>
        /// Receive color changed events.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        /// 
        static void ColorInfoChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static and shared by all three color properties, so the type test
            // routes it to the instance that changed. Any color change also recomputes the flags,
            // since UpdateSegmentColors always starts by decoding DisplayCharacter.
            if (obj is CQClockSevenSegment)
            {
                (obj as CQClockSevenSegment).UpdateSegmentColors();
            }
        }

        /// <summary>
        /// Receive character changed events.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        /// 
        static void CharacterChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // A character change needs no geometry work, only new fills, so it reuses the color
            // path. The new character is read back from the property inside UpdateSegmentCharacter
            // rather than from e.NewValue.
            if (obj is CQClockSevenSegment)
            {
                (obj as CQClockSevenSegment).UpdateSegmentColors();
            }
        }

        #endregion // -- Bindable Property Delegates ---
        ///
        /// Private:
        /// 
        /// 

        private int _segmentCharacterWidth = 0;
        /// <summary>
        /// Last quantized character width and height, kept between calls so UpdateSegmentGeometry
        /// can skip rewriting points when a resize leaves them unchanged. Both start at 0, so the
        /// first size giving a nonzero width or height triggers the first real layout.
        /// </summary>
        private int _segmentCharacterHeight = 0;

        /// <summary>
        /// Roles follow the offsets set in UpdateSegmentGeometry: 0, 1 and 2 are the top, middle
        /// and bottom bars; 3 and 5 the upper and lower left bars; 4 and 6 the upper and lower
        /// right bars. Each is created once, and afterwards only its points, position and brushes
        /// change.
        /// </summary>
        private Polygon _segment0;
        private Polygon _segment1;
        private Polygon _segment2;
        private Polygon _segment3;
        private Polygon _segment4;
        private Polygon _segment5;
        private Polygon _segment6;

        /// <summary>
        /// One on/off flag per polygon, numbered like the _segmentN fields; UpdateSegmentColors
        /// reads SegmentN to choose between SegmentFillOn and SegmentFillOff for _segmentN.
        /// </summary>
        private struct SegmentFlags
        {
            public bool Segment0;
            public bool Segment1;
            public bool Segment2;
            public bool Segment3;
            public bool Segment4;
            public bool Segment5;
            public bool Segment6;

            /// <summary>
            /// Assigns all seven flags in segment order, so each pattern in UpdateSegmentCharacter
            /// reads as (top, middle, bottom, upper left, upper right, lower left, lower right).
            /// For '1' only the fifth and seventh arguments are true, lighting the two right bars.
            /// </summary>
            public void Set(bool segment0, bool segment1, bool segment2, bool segment3,
                 bool segment4, bool segment5, bool segment6)
            {
                this.Segment0 = segment0;
                this.Segment1 = segment1;
                this.Segment2 = segment2;
                this.Segment3 = segment3;
                this.Segment4 = segment4;
                this.Segment5 = segment5;
                this.Segment6 = segment6;
            }
        }
        /// <summary>
        /// A mutable struct held directly in a field: calling Set on it updates this field in
        /// place. Copying it into a local first would update only the copy, and the colors would
        /// not change.
        /// </summary>
        SegmentFlags _segmentFlags;

        // Constructors
        public CQClockSevenSegment()
        {
            // Must run first: it sets canvasSimpleSevenSegment, the canvas CreateSegments adds the
            // polygons to.
            InitializeComponent();
            // Every later size change reruns the layout; SizeChanged is raised after layout, when
            // ActualWidth and ActualHeight hold real values.
            this.SizeChanged += HandleSizeChanged;

            // The polygons must exist before either update below; both updates skip a segment that
            // is null.
            CreateSegments();

            // If layout has not run yet, ActualWidth and ActualHeight are zero, so this returns
            // without touching the initial points and the first SizeChanged does the real layout.
            UpdateSegmentGeometry();
            // Colors do not depend on size, so this works before layout; with the default space it
            // fills all seven segments with SegmentFillOff.
            UpdateSegmentColors();

            // Kick this one off, the first time may not have worked due
            // to new sizes set.
            //
            UpdateSegmentGeometry();
        }

        /// <summary>
        /// Builds the seven polygons with small initial outlines and adds them to the canvas. What
        /// later code relies on is the count of points: UpdateSegmentGeometry overwrites indices 0
        /// to 6 directly and never adds or removes points.
        /// </summary>
        void CreateSegments()
        {
            // 0
            //
            _segment0 = new Polygon();
            if (_segment0 != null)
            {
                // The horizontal outline spans x 1 to 9 and y 0 to 2, with pointed ends; the
                // seventh point repeats the first. Removing a point here would make the indexed
                // writes in UpdateSegmentGeometry throw.
                PointCollection myPointCollection = _segment0.Points;
                myPointCollection.Clear();
                myPointCollection.Add(new Point(1, 1));
                myPointCollection.Add(new Point(2, 0));
                myPointCollection.Add(new Point(8, 0));
                myPointCollection.Add(new Point(9, 1));
                myPointCollection.Add(new Point(8, 2));
                myPointCollection.Add(new Point(2, 2));
                myPointCollection.Add(new Point(1, 1));
                _segment0.Points = myPointCollection;

                ((IAddChild)canvasSimpleSevenSegment).AddChild(_segment0);
                _segment0.Name = "segment0";
                _segment0.StrokeThickness = 1;
            }

            // 1
            //
            _segment1 = new Polygon();
            // Middle bar: same initial outline as the top bar, told apart only by the Canvas.Top
            // it gets during layout.
            if (_segment1 != null)
            {
                PointCollection myPointCollection = _segment1.Points;
                myPointCollection.Clear();
                myPointCollection.Add(new Point(1, 1));
                myPointCollection.Add(new Point(2, 0));
                myPointCollection.Add(new Point(8, 0));
                myPointCollection.Add(new Point(9, 1));
                myPointCollection.Add(new Point(8, 2));
                myPointCollection.Add(new Point(2, 2));
                myPointCollection.Add(new Point(1, 1));
                _segment1.Points = myPointCollection;

                ((IAddChild)canvasSimpleSevenSegment).AddChild(_segment1);
                _segment1.Name = "segment1";
                _segment1.StrokeThickness = 1;
            }

            // 2
            //
            _segment2 = new Polygon();
            // Bottom bar, again the horizontal outline; its position is set during layout.
            if (_segment2 != null)
            {
                PointCollection myPointCollection = _segment2.Points;
                myPointCollection.Clear();
                myPointCollection.Add(new Point(1, 1));
                myPointCollection.Add(new Point(2, 0));
                myPointCollection.Add(new Point(8, 0));
                myPointCollection.Add(new Point(9, 1));
                myPointCollection.Add(new Point(8, 2));
                myPointCollection.Add(new Point(2, 2));
                myPointCollection.Add(new Point(1, 1));
                _segment2.Points = myPointCollection;

                ((IAddChild)canvasSimpleSevenSegment).AddChild(_segment2);
                _segment2.Name = "segment2";
                _segment2.StrokeThickness = 1;
            }

            // 3
            //
            _segment3 = new Polygon();
            // Vertical outline, used by segments 3 to 6: x and y of the horizontal one swapped,
            // spanning x 0 to 2 and y 1 to 9, pointed at top and bottom.
            if (_segment3 != null)
            {
                PointCollection myPointCollection = _segment3.Points;
                myPointCollection.Clear();
                myPointCollection.Add(new Point(1, 1));
                myPointCollection.Add(new Point(2, 2));
                myPointCollection.Add(new Point(2, 8));
                myPointCollection.Add(new Point(1, 9));
                myPointCollection.Add(new Point(0, 8));
                myPointCollection.Add(new Point(0, 2));
                myPointCollection.Add(new Point(1, 1));
                _segment3.Points = myPointCollection;

                ((IAddChild)canvasSimpleSevenSegment).AddChild(_segment3);
                _segment3.Name = "segment3";
                _segment3.StrokeThickness = 1;
            }

            // 4
            //
            _segment4 = new Polygon();
            // Upper right bar, same vertical outline; it moves right only through Canvas.Left
            // during layout.
            if (_segment4 != null)
            {
                PointCollection myPointCollection = _segment4.Points;
                myPointCollection.Clear();
                myPointCollection.Add(new Point(1, 1));
                myPointCollection.Add(new Point(2, 2));
                myPointCollection.Add(new Point(2, 8));
                myPointCollection.Add(new Point(1, 9));
                myPointCollection.Add(new Point(0, 8));
                myPointCollection.Add(new Point(0, 2));
                myPointCollection.Add(new Point(1, 1));
                _segment4.Points = myPointCollection;

                ((IAddChild)canvasSimpleSevenSegment).AddChild(_segment4);
                _segment4.Name = "segment4";
                _segment4.StrokeThickness = 1;
            }

            // 5
            //
            _segment5 = new Polygon();
            // Lower left bar, same vertical outline; it moves down only through Canvas.Top during
            // layout.
            if (_segment5 != null)
            {
                PointCollection myPointCollection = _segment5.Points;
                myPointCollection.Clear();
                myPointCollection.Add(new Point(1, 1));
                myPointCollection.Add(new Point(2, 2));
                myPointCollection.Add(new Point(2, 8));
                myPointCollection.Add(new Point(1, 9));
                myPointCollection.Add(new Point(0, 8));
                myPointCollection.Add(new Point(0, 2));
                myPointCollection.Add(new Point(1, 1));
                _segment5.Points = myPointCollection;

                ((IAddChild)canvasSimpleSevenSegment).AddChild(_segment5);
                _segment5.Name = "segment5";
                _segment5.StrokeThickness = 1;
            }

            // 6
            //
            _segment6 = new Polygon();
            // Lower right bar, same vertical outline, moved both right and down during layout.
            if (_segment6 != null)
            {
                PointCollection myPointCollection = _segment6.Points;
                myPointCollection.Clear();
                myPointCollection.Add(new Point(1, 1));
                myPointCollection.Add(new Point(2, 2));
                myPointCollection.Add(new Point(2, 8));
                myPointCollection.Add(new Point(1, 9));
                myPointCollection.Add(new Point(0, 8));
                myPointCollection.Add(new Point(0, 2));
                myPointCollection.Add(new Point(1, 1));
                _segment6.Points = myPointCollection;

                ((IAddChild)canvasSimpleSevenSegment).AddChild(_segment6);
                _segment6.Name = "segment6";
                _segment6.StrokeThickness = 1;
            }
        }

        /// <summary>
        /// Receive size changed events.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void HandleSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Update geometry
            //
            UpdateSegmentGeometry();
        }

        /// <summary>
        /// Lays out every polygon from one integer segment unit u: horizontal bars are 2u thick
        /// with tips u in from each side, and vertical bars are 2u wide and half the character
        /// height long. All coordinates are whole numbers, so edges land on integer positions.
        /// </summary>
        void UpdateSegmentGeometry()
        {
            // Kept to compare against the new size below; a resize that leaves the quantized width
            // and height the same writes no points.
            int previousCharacterWidth = _segmentCharacterWidth;
            int previousCharacterHeight = _segmentCharacterHeight;

            // Zero or NaN sizes, as before layout, leave everything unchanged, including the
            // stored character size.
            if (double.IsNaN(this.ActualWidth) || double.IsNaN(this.ActualHeight) ||
              (this.ActualWidth <= 0) || (this.ActualHeight <= 0))
            {
                return;
            }

            // Width is quantized down after removing the padding: ActualWidth 75 gives (75-10)/10
            // = 6.5, truncated to 6. Widths below 20 give 0.
            int segmentUnit = (int)((this.ActualWidth - MINIMUM_PADDING_X) / (double)MINIMUM_SEGMENT_SIZE);
            // Stored as the quantized width rather than the unit count, so the comparison below
            // only reacts to steps of MINIMUM_SEGMENT_SIZE.
            _segmentCharacterWidth = segmentUnit * MINIMUM_SEGMENT_SIZE;

            // Height uses twice the quantum because the character stacks two vertical bars:
            // ActualHeight 130 gives (130-4)/10/2 = 6.3, truncated to 6.
            segmentUnit = (int)((this.ActualHeight - MINIMUM_PADDING_Y) / MINIMUM_SEGMENT_SIZE / 2);
            // Stored in steps of twice the quantum, 20 with the default, so 6 units give a
            // 120-tall character.
            _segmentCharacterHeight = segmentUnit * MINIMUM_SEGMENT_SIZE * 2;

            // The unit is the smaller of the two per-axis counts, so bars have the same thickness
            // on both axes. For 60 by 120 both counts are 6, so u = 6; for 60 by 80 the height
            // gives 4, so u = 4 while the width stays 60.
            segmentUnit = Math.Min(_segmentCharacterWidth / MINIMUM_SEGMENT_SIZE,
                       _segmentCharacterHeight / MINIMUM_SEGMENT_SIZE / 2);

            // Points are rewritten only when the quantized size changed. Because both fields start
            // at 0, a control whose quantized width and height both stay 0 keeps the initial
            // outlines.
            if (previousCharacterWidth != _segmentCharacterWidth ||
                    previousCharacterHeight != _segmentCharacterHeight)
            {
                if (_segment0 != null)
                {
                    // Top bar traced for u = 6 and width 60: (7,6), (13,0), (47,0), (53,6),
                    // (47,12), (13,12), back to (7,6), a 12-thick bar. The ±1 offsets keep its
                    // slanted ends parallel to, and apart from, those of the vertical bars instead
                    // of touching them.
                    PointCollection myPointCollection = _segment0.Points;
                    myPointCollection[0] = new Point(1 + segmentUnit, segmentUnit);
                    myPointCollection[1] = new Point(1 + segmentUnit * 2, 0);
                    myPointCollection[2] = new Point(-1 + _segmentCharacterWidth - segmentUnit * 2, 0);
                    myPointCollection[3] = new Point(-1 + _segmentCharacterWidth - segmentUnit, segmentUnit);
                    myPointCollection[4] = new Point(-1 + _segmentCharacterWidth - segmentUnit * 2, segmentUnit * 2);
                    myPointCollection[5] = new Point(1 + segmentUnit * 2, segmentUnit * 2);
                    myPointCollection[6] = new Point(1 + segmentUnit, segmentUnit);
                    _segment0.Points = myPointCollection;

                    // Polygons are placed with Canvas.Left/Top rather than by shifting their
                    // points; half of each padding total is the character's origin.
                    Canvas.SetLeft(_segment0, MINIMUM_PADDING_X / 2);
                    Canvas.SetTop(_segment0, MINIMUM_PADDING_Y / 2);
                }

                if (_segment1 != null)
                {
                    PointCollection myPointCollection = _segment1.Points;
                    myPointCollection[0] = new Point(1 + segmentUnit, segmentUnit);
                    myPointCollection[1] = new Point(1 + segmentUnit * 2, 0);
                    myPointCollection[2] = new Point(-1 + _segmentCharacterWidth - segmentUnit * 2, 0);
                    myPointCollection[3] = new Point(-1 + _segmentCharacterWidth - segmentUnit, segmentUnit);
                    myPointCollection[4] = new Point(-1 + _segmentCharacterWidth - segmentUnit * 2, segmentUnit * 2);
                    myPointCollection[5] = new Point(1 + segmentUnit * 2, segmentUnit * 2);
                    myPointCollection[6] = new Point(1 + segmentUnit, segmentUnit);
                    _segment1.Points = myPointCollection;

                    Canvas.SetLeft(_segment1, MINIMUM_PADDING_X / 2);
                    // The middle bar is centered on the half-height line: with top padding 2,
                    // height 120 and u 6 its top is 2 + 60 - 6 = 56, so its body spans 56 to 68.
                    Canvas.SetTop(_segment1, MINIMUM_PADDING_Y / 2 + _segmentCharacterHeight / 2 - segmentUnit);
                }

                if (_segment2 != null)
                {
                    PointCollection myPointCollection = _segment2.Points;
                    myPointCollection[0] = new Point(1 + segmentUnit, segmentUnit);
                    myPointCollection[1] = new Point(1 + segmentUnit * 2, 0);
                    myPointCollection[2] = new Point(-1 + _segmentCharacterWidth - segmentUnit * 2, 0);
                    myPointCollection[3] = new Point(-1 + _segmentCharacterWidth - segmentUnit, segmentUnit);
                    myPointCollection[4] = new Point(-1 + _segmentCharacterWidth - segmentUnit * 2, segmentUnit * 2);
                    myPointCollection[5] = new Point(1 + segmentUnit * 2, segmentUnit * 2);
                    myPointCollection[6] = new Point(1 + segmentUnit, segmentUnit);
                    _segment2.Points = myPointCollection;

                    Canvas.SetLeft(_segment2, MINIMUM_PADDING_X / 2);
                    // The bottom bar ends at the bottom of the character: 2 + 120 - 12 = 110, plus
                    // 12 of thickness, reaches 122.
                    Canvas.SetTop(_segment2, MINIMUM_PADDING_Y / 2 + _segmentCharacterHeight - segmentUnit * 2);
                }

                if (_segment3 != null)
                {
                    PointCollection myPointCollection = _segment3.Points;
                    // Vertical bar traced for u = 6 and height 120: (6,7), (12,13), (12,53),
                    // (6,59), (0,53), (0,13), back to (6,7), covering one half of the character
                    // height.
                    myPointCollection[0] = new Point(segmentUnit, 1 + segmentUnit);
                    myPointCollection[1] = new Point(segmentUnit * 2, 1 + segmentUnit * 2);
                    myPointCollection[2] = new Point(segmentUnit * 2, -1 + _segmentCharacterHeight / 2 - segmentUnit);
                    myPointCollection[3] = new Point(segmentUnit, -1 + _segmentCharacterHeight / 2);
                    myPointCollection[4] = new Point(0, -1 + _segmentCharacterHeight / 2 - segmentUnit);
                    myPointCollection[5] = new Point(0, 1 + segmentUnit * 2);
                    myPointCollection[6] = new Point(segmentUnit, 1 + segmentUnit);
                    _segment3.Points = myPointCollection;

                    // The upper left bar shares the top bar's origin; its top tip sits one unit
                    // below the top bar's center line.
                    Canvas.SetLeft(_segment3, MINIMUM_PADDING_X / 2);
                    Canvas.SetTop(_segment3, MINIMUM_PADDING_Y / 2);
                }

                if (_segment4 != null)
                {
                    PointCollection myPointCollection = _segment4.Points;
                    myPointCollection[0] = new Point(segmentUnit, 1 + segmentUnit);
                    myPointCollection[1] = new Point(segmentUnit * 2, 1 + segmentUnit * 2);
                    myPointCollection[2] = new Point(segmentUnit * 2, -1 + _segmentCharacterHeight / 2 - segmentUnit);
                    myPointCollection[3] = new Point(segmentUnit, -1 + _segmentCharacterHeight / 2);
                    myPointCollection[4] = new Point(0, -1 + _segmentCharacterHeight / 2 - segmentUnit);
                    myPointCollection[5] = new Point(0, 1 + segmentUnit * 2);
                    myPointCollection[6] = new Point(segmentUnit, 1 + segmentUnit);
                    _segment4.Points = myPointCollection;

                    // Right bars sit flush with the right edge of the character: 5 + 60 - 12 = 53.
                    Canvas.SetLeft(_segment4, MINIMUM_PADDING_X / 2 + _segmentCharacterWidth - segmentUnit * 2);
                    Canvas.SetTop(_segment4, MINIMUM_PADDING_Y / 2);
                }

                if (_segment5 != null)
                {
                    PointCollection myPointCollection = _segment5.Points;
                    myPointCollection[0] = new Point(segmentUnit, 1 + segmentUnit);
                    myPointCollection[1] = new Point(segmentUnit * 2, 1 + segmentUnit * 2);
                    myPointCollection[2] = new Point(segmentUnit * 2, -1 + _segmentCharacterHeight / 2 - segmentUnit);
                    myPointCollection[3] = new Point(segmentUnit, -1 + _segmentCharacterHeight / 2);
                    myPointCollection[4] = new Point(0, -1 + _segmentCharacterHeight / 2 - segmentUnit);
                    myPointCollection[5] = new Point(0, 1 + segmentUnit * 2);
                    myPointCollection[6] = new Point(segmentUnit, 1 + segmentUnit);
                    _segment5.Points = myPointCollection;

                    Canvas.SetLeft(_segment5, MINIMUM_PADDING_X / 2);
                    // Lower bars start at the middle bar's top. With the values above, the upper
                    // bars' tips end at 2 + 59 = 61 and the lower bars' tips start at 56 + 7 = 63,
                    // on either side of the middle bar's center line at 62.
                    Canvas.SetTop(_segment5, MINIMUM_PADDING_Y / 2 + _segmentCharacterHeight / 2 - segmentUnit);
                }

                if (_segment6 != null)
                {
                    PointCollection myPointCollection = _segment6.Points;
                    myPointCollection[0] = new Point(segmentUnit, 1 + segmentUnit);
                    myPointCollection[1] = new Point(segmentUnit * 2, 1 + segmentUnit * 2);
                    myPointCollection[2] = new Point(segmentUnit * 2, -1 + _segmentCharacterHeight / 2 - segmentUnit);
                    myPointCollection[3] = new Point(segmentUnit, -1 + _segmentCharacterHeight / 2);
                    myPointCollection[4] = new Point(0, -1 + _segmentCharacterHeight / 2 - segmentUnit);
                    myPointCollection[5] = new Point(0, 1 + segmentUnit * 2);
                    myPointCollection[6] = new Point(segmentUnit, 1 + segmentUnit);
                    _segment6.Points = myPointCollection;

                    Canvas.SetLeft(_segment6, MINIMUM_PADDING_X / 2 + _segmentCharacterWidth - segmentUnit * 2);
                    // Combines the right offset of segment 4 with the lower offset of segment 5.
                    Canvas.SetTop(_segment6, MINIMUM_PADDING_Y / 2 + _segmentCharacterHeight / 2 - segmentUnit);

                }
            }
        }

        /// <summary>
        /// Decodes DisplayCharacter into the seven flags, the same pattern for both cases of a
        /// letter. It changes only _segmentFlags; UpdateSegmentColors applies them, so it must run
        /// before the fills are chosen.
        /// </summary>
        private void UpdateSegmentCharacter()
        {
            // Read once; the switch compares exact char values, so both cases of a letter have to
            // be listed.
            char displayCharacter = DisplayCharacter;

            switch (displayCharacter)
            {
                // Any character not listed, including punctuation and other symbols, lights only
                // the middle bar, which shows as a dash.
                default:
                    _segmentFlags.Set(false, true, false, false, false, false, false);
                    break;

                // Space is the only input that turns every segment off.
                case ' ':
                    _segmentFlags.Set(false, false, false, false, false, false, false);
                    break;

                case ('A'):
                case ('a'):
                    // A lights every segment except the bottom bar.
                    _segmentFlags.Set(true, true, false, true, true, true, true);
                    break;

                case ('B'):
                case ('b'):
                    // B uses the same pattern as 8: all seven segments lit.
                    _segmentFlags.Set(true, true, true, true, true, true, true);
                    break;

                case ('C'):
                case ('c'):
                    _segmentFlags.Set(true, false, true, true, false, true, false);
                    break;

                case ('D'):
                case ('d'):
                    // D uses the same pattern as M, N, O, Q and 0: every segment except the middle
                    // bar.
                    _segmentFlags.Set(true, false, true, true, true, true, true);
                    break;

                case ('E'):
                case ('e'):
                    _segmentFlags.Set(true, true, true, true, false, true, false);
                    break;

                case ('F'):
                case ('f'):
                    _segmentFlags.Set(true, true, false, true, false, true, false);
                    break;

                case ('G'):
                case ('g'):
                    _segmentFlags.Set(true, true, true, true, false, true, true);
                    break;

                case ('H'):
                case ('h'):
                    // H uses the same pattern as K and X: both sides and the middle bar.
                    _segmentFlags.Set(false, true, false, true, true, true, true);
                    break;

                case ('I'):
                case ('i'):
                    _segmentFlags.Set(false, false, false, false, false, true, true);
                    break;

                case ('J'):
                case ('j'):
                    _segmentFlags.Set(false, false, true, false, false, true, true);
                    break;

                case ('K'):
                case ('k'):
                    _segmentFlags.Set(false, true, false, true, true, true, true);
                    break;

                case ('L'):
                case ('l'):
                    _segmentFlags.Set(false, false, true, true, false, true, false);
                    break;

                case ('M'):
                case ('m'):
                    _segmentFlags.Set(true, false, true, true, true, true, true);
                    break;

                case ('N'):
                case ('n'):
                    _segmentFlags.Set(true, false, true, true, true, true, true);
                    break;

                case ('O'):
                case ('o'):
                    _segmentFlags.Set(true, false, true, true, true, true, true);
                    break;

                case ('P'):
                case ('p'):
                    _segmentFlags.Set(true, true, false, true, true, true, false);
                    break;

                case ('Q'):
                case ('q'):
                    _segmentFlags.Set(true, false, true, true, true, true, true);
                    break;

                case ('R'):
                case ('r'):
                    _segmentFlags.Set(true, true, false, true, true, true, true);
                    break;

                case ('S'):
                case ('s'):
                    // S uses the same pattern as 5; likewise G matches 6 and Z matches 2.
                    _segmentFlags.Set(true, true, true, true, false, false, true);
                    break;

                case ('T'):
                case ('t'):
                    _segmentFlags.Set(true, false, false, false, false, true, true);
                    break;

                case ('U'):
                case ('u'):
                    _segmentFlags.Set(false, false, true, true, true, true, true);
                    break;

                case ('V'):
                case ('v'):
                    // V and W share the pattern of U plus the middle bar.
                    _segmentFlags.Set(false, true, true, true, true, true, true);
                    break;

                case ('W'):
                case ('w'):
                    _segmentFlags.Set(false, true, true, true, true, true, true);
                    break;

                case ('X'):
                case ('x'):
                    _segmentFlags.Set(false, true, false, true, true, true, true);
                    break;

                case ('Y'):
                case ('y'):
                    _segmentFlags.Set(false, true, false, true, false, true, true);
                    break;

                case ('Z'):
                case ('z'):
                    _segmentFlags.Set(true, true, true, false, true, true, false);
                    break;

                case ('0'):
                    _segmentFlags.Set(true, false, true, true, true, true, true);
                    break;

                case ('1'):
                    // 1 lights the two right bars, segments 4 and 6.
                    _segmentFlags.Set(false, false, false, false, true, false, true);
                    break;

                case ('2'):
                    _segmentFlags.Set(true, true, true, false, true, true, false);
                    break;

                case ('3'):
                    _segmentFlags.Set(true, true, true, false, true, false, true);
                    break;

                case ('4'):
                    _segmentFlags.Set(false, true, false, true, true, false, true);
                    break;

                case ('5'):
                    _segmentFlags.Set(true, true, true, true, false, false, true);
                    break;

                case ('6'):
                    _segmentFlags.Set(true, true, true, true, false, true, true);
                    break;

                case ('7'):
                    // 7 lights the top bar and both right bars.
                    _segmentFlags.Set(true, false, false, false, true, false, true);
                    break;

                case ('8'):
                    _segmentFlags.Set(true, true, true, true, true, true, true);
                    break;

                case ('9'):
                    _segmentFlags.Set(true, true, true, true, true, false, true);
                    break;
            }
        }

        /// <summary>
        /// Applies the current character and colors: decodes the flags, then gives each polygon a
        /// new stroke brush and a fill chosen by its flag. New brushes are built on every call, so
        /// each color or character change creates fourteen brushes.
        /// </summary>
        private void UpdateSegmentColors()
        {
            // Flags must be refreshed before the fills are picked; otherwise a character change
            // would paint the previous character's pattern.
            UpdateSegmentCharacter();

            if (_segment0 != null)
            {
                // The stroke is the same for lit and unlit segments; only Fill depends on the
                // flag.
                _segment0.Stroke =  new SolidColorBrush(SegmentStroke);
                _segment0.Fill = new SolidColorBrush(_segmentFlags.Segment0 ? SegmentFillOn : SegmentFillOff);
            }

            if (_segment1 != null)
            {
                _segment1.Stroke = new SolidColorBrush(SegmentStroke);
                _segment1.Fill = new SolidColorBrush(_segmentFlags.Segment1 ? SegmentFillOn : SegmentFillOff);
            }

            if (_segment2 != null)
            {
                _segment2.Stroke =  new SolidColorBrush(SegmentStroke);
                _segment2.Fill = new SolidColorBrush(_segmentFlags.Segment2 ? SegmentFillOn : SegmentFillOff);
            }

            if (_segment3 != null)
            {
                _segment3.Stroke = new SolidColorBrush(SegmentStroke);
                _segment3.Fill = new SolidColorBrush(_segmentFlags.Segment3 ? SegmentFillOn : SegmentFillOff);
            }

            if (_segment4 != null)
            {
                _segment4.Stroke =new SolidColorBrush(SegmentStroke);
                _segment4.Fill = new SolidColorBrush(_segmentFlags.Segment4 ? SegmentFillOn : SegmentFillOff);
            }

            if (_segment5 != null)
            {
                _segment5.Stroke = new SolidColorBrush(SegmentStroke);
                _segment5.Fill = new SolidColorBrush(_segmentFlags.Segment5 ? SegmentFillOn : SegmentFillOff);
            }

            if (_segment6 != null)
            {
                _segment6.Stroke =  new SolidColorBrush(SegmentStroke);
                _segment6.Fill = new SolidColorBrush(_segmentFlags.Segment6 ? SegmentFillOn : SegmentFillOff);
            }
        }
    }
}
