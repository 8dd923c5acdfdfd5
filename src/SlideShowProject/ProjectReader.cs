/*
 * Builds a SlideProject object model from an XML project document, given either as a string or as
 * a file path. Both public entry points parse the XML and pass it to CreateSlideProject, which
 * reads each slide item under SlideShow/Items/Items and then reads the sync sound playlist, the
 * project-wide properties and a global component list, in that order. Attribute strings become
 * enum, bool, number and color values through the static lookup tables and parser helpers, each
 * called with a fallback value. Where an optional element is absent, the defaults of the freshly
 * constructed property objects are kept. Components are turned into WPF elements (text blocks,
 * images, media players) by a creator picked by class name and positioned against a design window
 * size. WorkMode only affects which video control is created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using BraraVel;
using SlideShowUtils;
using Controls = System.Windows.Controls;

namespace SlideShowProject
{
    /// <summary>
    /// Every member is static and the lookup tables below are built once at type initialization and
    /// afterwards only read, so calls share no mutable state.
    /// </summary>
    class ProjectReader
    {
        /// <summary>
        /// Prefix for the Name given to label elements; the component at index 3 gets the name
        /// "SlideComponent3".
        /// </summary>
        private const string ComponentBaseName = "SlideComponent";
        
        /// <summary>
        /// The four kinds of fill that ReadBackgroundProperties chooses between. Transparent has no
        /// case in the switch there, so it leaves FillBrush null.
        /// </summary>
        private enum BackgroundType
        {
            Transparent, Color, Gradient, Picture
        }

        /// <summary>
        /// Signature shared by the component creators. Index is the component's position among all
        /// child elements of the Items list, including elements whose class name has no creator.
        /// ComponentPropertiesElement may be null when a component has no ComponentProperties
        /// child.
        /// </summary>
        private delegate FrameworkElement ComponentCreator(int Index, XElement ComponentPropertiesElement, Size DesignWindowSize, WorkMode WorkMode);

        /// <summary>
        /// Maps the ComponentClassName attribute to the creator that builds its WPF element.
        /// ReadComponentList skips any component whose class name is not a key here, so a new
        /// component kind must be registered in this table to appear at all.
        /// </summary>
        private static Dictionary<string, ComponentCreator> ComponentCreatorDictionary = new Dictionary<string, ComponentCreator>()
        {
            {"TSlideLinkLabel", SlideLinkLabelCreator},
            {"TSlideLabel", SlideLabelCreator},
            {"TSlideImageBox", SlideImageBoxCreator},
            {"TSlideVideoBox", SlideVideoBoxCreator}
        };

        /// <summary>
        /// Each TypeConverter table maps the exact attribute strings stored in project files to a
        /// value in the object model. Every reader calls Convert with its own fallback value, so
        /// the table holds only the recognized spellings and no default entry.
        /// </summary>
        private static TypeConverter<string, FormLayoutMode> FormLayoutModeStringConverter = new TypeConverter<string, FormLayoutMode>()
        {
            {"lmFullscreen", FormLayoutMode.Fullscreen},
            {"lmWindowed", FormLayoutMode.Windowed},
        };

        private static TypeConverter<string, SizeUnit> SizeUnitStringConverter = new TypeConverter<string, SizeUnit>()
        {
            {"suPercent", SizeUnit.Percent},
            {"suPixel", SizeUnit.Pixel},
        };

        private static TypeConverter<string, WindowBorderStyle> WindowBorderStyleStringConverter = new TypeConverter<string, WindowBorderStyle>()
        {
            {"wbDialog", WindowBorderStyle.Dialog},
            {"wbNone", WindowBorderStyle.None},
        };

        private static TypeConverter<string, TransitionEffectType> TransitionEffectTypeStringConverter = new TypeConverter<string, TransitionEffectType>()
        {
            {"tetNone", TransitionEffectType.None},
            {"tetCustom", TransitionEffectType.Custom},
            {"tetRandom", TransitionEffectType.Random},
        };

        private static TypeConverter<string, AdvanceType> AdvanceTypeStringConverter = new TypeConverter<string, AdvanceType>()
        {
            {"atAutomatic", AdvanceType.Automatic},
            {"atManual", AdvanceType.Manual},
        };

        private static TypeConverter<string, PictureViewMode> PictureViewModeStringConverter = new TypeConverter<string, PictureViewMode>()
        {
            {"vmFit", PictureViewMode.Fit},
            {"vmStretch", PictureViewMode.Stretch},
            {"vmCropToFill", PictureViewMode.CropToFill},
            {"vmTile", PictureViewMode.Tile},
        };

        private static TypeConverter<string, MotionEffectType> MotionEffectTypeStringConverter = new TypeConverter<string, MotionEffectType>()
        {
            {"metNone", MotionEffectType.None},
            {"metCustom", MotionEffectType.Custom},
            {"metList", MotionEffectType.List},
            {"metRandomRange", MotionEffectType.RandomRange},
        };

        private static TypeConverter<string, MotionEffectDurationType> MotionEffectDurationTypeStringConverter = new TypeConverter<string, MotionEffectDurationType>()
        {
            {"mdtDefault", MotionEffectDurationType.Default},
            {"mdtCustom", MotionEffectDurationType.Custom},
        };

        /// <summary>
        /// Bit mask of font style names as stored in project files. The values are distinct powers
        /// of two, so several styles combine by OR: bold plus italic gives 0x3. The readers in this
        /// class turn only the bold and italic bits into WPF settings.
        /// </summary>
        [Flags]
        private enum DelphiFontStyle
        {
            fsNone = 0x0, fsBold = 0x1, fsItalic = 0x2, fsUnderline = 0x4, fsStrikeOut = 0x8
        }

        /// <summary>
        /// Holds one entry per single style name. fsNone has no entry here; it serves as the
        /// fallback in ParseFontStyle, so a name missing from this table adds no bits to the mask.
        /// </summary>
        private static TypeConverter<string, DelphiFontStyle> DelphiFontStyleStringConverter = new TypeConverter<string, DelphiFontStyle>()
        {
            {"fsBold", DelphiFontStyle.fsBold},
            {"fsItalic", DelphiFontStyle.fsItalic},
            {"fsUnderline", DelphiFontStyle.fsUnderline},
            {"fsStrikeOut", DelphiFontStyle.fsStrikeOut},
        };

        /// <summary>
        /// Converts one toolbar command name at a time. ParseFullScreenCommands OR-s the results of
        /// every name in the stored set into one FullScreenCommands value.
        /// </summary>
        private static TypeConverter<string, FullScreenCommands> FullScreenCommandStringConverter = new TypeConverter<string, FullScreenCommands>()
        {
            {"fcNext", FullScreenCommands.fcNext},
            {"fcPrev", FullScreenCommands.fcPrev},
            {"fcFirstSlide", FullScreenCommands.fcFirstSlide},
            {"fcLastSlide", FullScreenCommands.fcLastSlide},
            {"fcPause", FullScreenCommands.fcPause},
            {"fcGoto", FullScreenCommands.fcGoto},
            {"fcCopy", FullScreenCommands.fcCopy},
            {"fcSave", FullScreenCommands.fcSave},
            {"fcPrint", FullScreenCommands.fcPrint},
            {"fcRotate", FullScreenCommands.fcRotate},
            {"fcFitImage", FullScreenCommands.fcFitImage},
            {"fcStretchImage", FullScreenCommands.fcStretchImage},
            {"fcShowInfo", FullScreenCommands.fcShowInfo},
            {"fcShowCaptions", FullScreenCommands.fcShowCaptions},
            {"fcMute", FullScreenCommands.fcMute},
            {"fcVolume", FullScreenCommands.fcVolume},
            {"fcClose", FullScreenCommands.fcClose},
        };

        /// <summary>
        /// Gradient fill styles become an angle in degrees for EndPointFromAngle: gfHorz gives 0
        /// (left to right), gfVert gives 90 (top to bottom).
        /// </summary>
        private static TypeConverter<string, double> GradientFillStyleStringConverter = new TypeConverter<string, double>()
        {
            {"gfHorz", 0.0},
            {"gfVert", 90.0},
        };

        private static TypeConverter<string, BackgroundType> BackgroundTypeStringConverter = new TypeConverter<string, BackgroundType>()
        {
            {"btTransparent", BackgroundType.Transparent},
            {"btColor", BackgroundType.Color},
            {"btGradient", BackgroundType.Gradient},
            {"btPicture", BackgroundType.Picture},
        };

        private static TypeConverter<string, HorizontalAlignment> OldHorzAligmentStringConverter = new TypeConverter<string, HorizontalAlignment>()
        {
            {"hpLeft", HorizontalAlignment.Left},
            {"hpCenter", HorizontalAlignment.Center},
            {"hpRight", HorizontalAlignment.Right},
        };

        private static TypeConverter<string, VerticalAlignment> OldVertAligmentStringConverter = new TypeConverter<string, VerticalAlignment>()
        {
            {"vpTop", VerticalAlignment.Top},
            {"vpCenter", VerticalAlignment.Center},
            {"vpBottom", VerticalAlignment.Bottom},
        };

        /// <summary>
        /// Unlike the position-relation tables, these layout tables also accept "Stretch". They are
        /// used for the toolbar position and the slide caption layout.
        /// </summary>
        private static TypeConverter<string, HorizontalAlignment> LayoutHorzAligmentStringConverter = new TypeConverter<string, HorizontalAlignment>()
        {
            {"Left", HorizontalAlignment.Left},
            {"Center", HorizontalAlignment.Center},
            {"Right", HorizontalAlignment.Right},
            {"Stretch", HorizontalAlignment.Stretch},
        };

        private static TypeConverter<string, VerticalAlignment> LayoutVertAligmentStringConverter = new TypeConverter<string, VerticalAlignment>()
        {
            {"Top", VerticalAlignment.Top},
            {"Center", VerticalAlignment.Center},
            {"Bottom", VerticalAlignment.Bottom},
            {"Stretch", VerticalAlignment.Stretch},
        };


        /// <summary>
        /// Only left, right and center are stored; a string that is not one of these three gets the
        /// fallback passed by the caller.
        /// </summary>
        private static TypeConverter<string, TextAlignment> TextAligmentStringConverter = new TypeConverter<string, TextAlignment>()
        {
            {"taLeftJustify", TextAlignment.Left},
            {"taRightJustify", TextAlignment.Right},
            {"taCenter", TextAlignment.Center},
        };

        /// <summary>
        /// WordWrap is stored as the strings "True" and "False"; the callers pass NoWrap as the
        /// fallback.
        /// </summary>
        private static TypeConverter<string, TextWrapping> TextWrappingStringConverter = new TypeConverter<string, TextWrapping>()
        {
            {"False", TextWrapping.NoWrap},
            {"True", TextWrapping.Wrap},
        };

        /// <summary>
        /// Says which edge, or the center, of the design window a component's stored Left value is
        /// measured from. ProcessComponentLocation applies it both as the element's alignment and
        /// in the margin arithmetic.
        /// </summary>
        private static TypeConverter<string, HorizontalAlignment> HorzPositionRelationStringConverter = new TypeConverter<string, HorizontalAlignment>()
        {
            {"hrLeft", HorizontalAlignment.Left},
            {"hrCenter", HorizontalAlignment.Center},
            {"hrRight", HorizontalAlignment.Right},
        };

        /// <summary>
        /// The vertical counterpart of the table above, used for the stored Top value.
        /// </summary>
        private static TypeConverter<string, VerticalAlignment> VertPositionRelationStringConverter = new TypeConverter<string, VerticalAlignment>()
        {
            {"vrTop", VerticalAlignment.Top},
            {"vrCenter", VerticalAlignment.Center},
            {"vrBottom", VerticalAlignment.Bottom},
        };

        /// <summary>
        /// XDocument.Parse throws an XmlException on malformed text before any project object is
        /// built.
        /// </summary>
        public static SlideProject CreateProjectFromString(string ProjectString, WorkMode WorkMode)
        {
            XDocument document = XDocument.Parse(ProjectString);
            return CreateSlideProject(document, WorkMode);
        }

        /// <summary>
        /// XDocument.Load takes a file path or URI and throws on a missing file or malformed XML,
        /// so no partial project is returned.
        /// </summary>
        public static SlideProject CreateProjectFromFile(string ProjectFilePath, WorkMode WorkMode)
        {
            XDocument document = XDocument.Load(ProjectFilePath);
            return CreateSlideProject(document, WorkMode);
        }

        /// <summary>
        /// Shared worker for both entry points. It walks the document in a fixed order: slide items
        /// first, then the sync sound properties, the project properties and finally the global
        /// component list. The method returns a new SlideProject on every call.
        /// </summary>
        private static SlideProject CreateSlideProject(XDocument Document, WorkMode WorkMode)
        {
            // Replaces any declaration on the in-memory document; none of the values read below
            // depend on it.
            Document.Declaration = new XDeclaration("1.0", "utf-8", "yes");

            SlideProject Project = new SlideProject();

            SlideItem SlideItem;

            // The root must contain SlideShow/Items/Items. Element returns null for a missing
            // child, so if any link of this chain is absent the next call throws a
            // NullReferenceException.
            XElement ItemsElement = Document.Root.Element("SlideShow").Element("Items").Element("Items");
            IEnumerable<XElement> ItemElements = ItemsElement.Elements();
            foreach (XElement ItemElement in ItemElements)
            {
                // The item returned by CreateSlideItem is filled in place below; this loop does
                // not add it to any list itself.
                SlideItem = Project.CreateSlideItem();

                SlideItem.ImageFilePath = XElementEx.GetAttr(ItemElement, "FilePath");
                SlideItem.Caption = XElementEx.GetAttr(ItemElement, "Caption");

                XElement SlidePropertiesElement = ItemElement.Element("SlideProperties");
                // Each item needs a SlideProperties element, because ReadSlideProperties reads
                // child elements of it without checking for null first.
                SlideItem.SlideProperties = ReadSlideProperties(SlidePropertiesElement);

                XElement ComponentListElement = ItemElement.Element("ComponentList");
                // A missing ComponentList is allowed: ReadComponentList then returns an empty
                // list.
                SlideItem.ComponentList = ReadComponentList(ComponentListElement, WorkMode);
            }

            // The sync sound playlist, the project properties and the global components are read
            // only after every slide item has been built.
            XElement SyncSoundPropertiesElement = Document.Root.Element("SlideShow").Element("SyncSoundProperties");
            Project.SyncSoundProperties = ReadSoundProperties(SyncSoundPropertiesElement);

            XElement ProjectPropertiesElement = Document.Root.Element("SlideShow").Element("ProjectProperties");
            Project.ProjectProperties = ReadProjectProperties(ProjectPropertiesElement);

            XElement GlobalComponentListElement = Document.Root.Element("SlideShow").Element("GlobalComponentList");
            Project.GlobalComponentList = ReadComponentList(GlobalComponentListElement, WorkMode);

            return Project;
        }

        /// <summary>
        /// Builds one WPF element per recognized component, keeping document order. Returns an
        /// empty list, never null, when the list element or its Items child is missing.
        /// </summary>
        private static FrameworkElementList ReadComponentList(XElement ComponentListElement, WorkMode WorkMode)
        {
            FrameworkElementList ElementList = new FrameworkElementList();

            if (ComponentListElement != null)
            {
                // Component coordinates are stored relative to a design window; 1024×768 is used
                // when DesignWindowSize is absent or cannot be parsed.
                Size DefaultDesignWindowSize = new Size(1024.0, 768.0);
                Size DesignWindowSize = Parsers.ParseSize(ComponentListElement.GetAttr("DesignWindowSize"), DefaultDesignWindowSize);

                XElement ComponentItemsElement = ComponentListElement.Element("Items");

                if (ComponentItemsElement != null)
                {
                    IEnumerable<XElement> ComponentElements = ComponentItemsElement.Elements();
                    // Starts at -1 and is incremented before the class name is checked, so the
                    // first component gets index 0 and a skipped component still uses up its
                    // index. With children of type A, unknown, A the indexes passed are 0 and 2,
                    // and the resulting list holds two elements.
                    int i = -1;
                    foreach (XElement ComponentElement in ComponentElements)
                    {
                        i++;
                        
                        string ClassName = XElementEx.GetAttr(ComponentElement, "ComponentClassName");
                        
                        ComponentCreator ComponentCreator = null;
                        // Class names not found in ComponentCreatorDictionary are skipped without
                        // any error.
                        if (ComponentCreatorDictionary.TryGetValue(ClassName, out ComponentCreator))
                        {
                            // Guards against a dictionary entry that maps to a null delegate.
                            if (ComponentCreator != null)
                            {
                                XElement DynamicPropertiesElement = ComponentElement.Element("ComponentProperties");
                                // The ComponentProperties child is passed as is and may be null.
                                FrameworkElement FrameworkElement = ComponentCreator(i, DynamicPropertiesElement, DesignWindowSize, WorkMode);

                                ElementList.Add(FrameworkElement);
                            }
                        }
                    }
                }
            }

            return ElementList;
        }

        /// <summary>
        /// Builds one opacity animation covering both fades. With FadeIn at 1000 ms for 500 ms and
        /// FadeOut at 4000 ms for 1000 ms, the key frames are 0 at 0 s, 0 at 1 s, 1 at 1.5 s, 1 at
        /// 4 s and 0 at 5 s. When a fade is disabled its key frames are left out.
        /// </summary>
        private static Timeline CreateFadeEffectTimeline(FrameworkElement Element, FadeEffect FadeEffect)
        {
            DoubleAnimationUsingKeyFrames Animation = new DoubleAnimationUsingKeyFrames();

            if (FadeEffect.FadeIn.Enabled)
            {
                // Holds opacity at 0 from time zero until the fade-in start, so the element stays
                // invisible until then.
                Animation.KeyFrames.Add(new LinearDoubleKeyFrame(0.0, KeyTime.FromTimeSpan(TimeSpan.Zero)));
                Animation.KeyFrames.Add(new LinearDoubleKeyFrame(0.0, KeyTime.FromTimeSpan(FadeEffect.FadeIn.StartTime)));
                Animation.KeyFrames.Add(new LinearDoubleKeyFrame(1.0, KeyTime.FromTimeSpan(FadeEffect.FadeIn.StartTime + FadeEffect.FadeIn.Duration)));
            }

            if (FadeEffect.FadeOut.Enabled)
            {
                // The key frame at the fade-out start pins opacity at 1, so the ramp down begins
                // exactly at StartTime and not at the previous key frame.
                Animation.KeyFrames.Add(new LinearDoubleKeyFrame(1.0, KeyTime.FromTimeSpan(FadeEffect.FadeOut.StartTime)));
                Animation.KeyFrames.Add(new LinearDoubleKeyFrame(0.0, KeyTime.FromTimeSpan(FadeEffect.FadeOut.StartTime + FadeEffect.FadeOut.Duration)));
            }

            // The target is set by object reference, so the animation does not rely on the
            // element's Name.
            Storyboard.SetTarget(Animation, Element);
            Storyboard.SetTargetProperty(Animation, new PropertyPath(UIElement.OpacityProperty));
            
            return Animation;
        }

        /// <summary>
        /// Reads one fade direction; StartTime and Duration are whole milliseconds and default to
        /// 0. A null element returns the newly constructed properties unchanged.
        /// </summary>
        private static FadeProperties ReadFadeProperties(XElement FadePropertiesElement)
        {
            FadeProperties Properties = new FadeProperties();

            if (FadePropertiesElement != null)
            {
                Properties.Enabled = TypeConverters.BoolStringConverter.Convert(XElementEx.GetAttr(FadePropertiesElement, "Enabled"), false);
                Properties.StartTime = TimeSpan.FromMilliseconds(Parsers.ParseInt32(XElementEx.GetAttr(FadePropertiesElement, "StartTime"), 0));
                Properties.Duration = TimeSpan.FromMilliseconds(Parsers.ParseInt32(XElementEx.GetAttr(FadePropertiesElement, "Duration"), 0));
            }

            return Properties;
        }

        /// <summary>
        /// Fade-in and fade-out are read from separate child elements under FadeEffect; if either
        /// is missing, ReadFadeProperties returns default properties for it.
        /// </summary>
        private static FadeEffect ReadFadeEffect(XElement ComponentPropertiesElement)
        {
            FadeEffect Effect = new FadeEffect()
            {
                FadeIn = ReadFadeProperties(ComponentPropertiesElement.GetElementByPath("FadeEffect.FadeInProperties")),
                FadeOut = ReadFadeProperties(ComponentPropertiesElement.GetElementByPath("FadeEffect.FadeOutProperties")),
            };

            return Effect;
        }

        /// <summary>
        /// Reads caption styling in the component layout (Shape, Shadow and Font children,
        /// TextColor and WordWrap attributes), which differs from the slide caption layout read by
        /// ReadCaptionProperties. Missing Shape or Shadow elements give default properties.
        /// </summary>
        private static CaptionProperties ReadComponentCaptionProperties(XElement ComponentPropertiesElement, Size DesignWindowSize)
        {
            CaptionProperties properties = new CaptionProperties();

            properties.ShapeProperties = ReadShapeProperties(ComponentPropertiesElement.Element("Shape"));
            properties.ShadowProperties = ReadShadowProperties(ComponentPropertiesElement.Element("Shadow"));

            properties.TextProperties.FontName = ComponentPropertiesElement.GetAttrByPath("Font.Name");
            // The sign of Font.Height is dropped, so a stored -13 and a stored 13 both give a font
            // size of 13.
            properties.TextProperties.FontSize = Math.Abs(Parsers.ParseDouble(ComponentPropertiesElement.GetAttrByPath("Font.Height"), TextProperties.DefaultFontSize));

            // Only the italic and bold bits are carried over; underline and strike-out have no
            // effect on the result.
            DelphiFontStyle FontStyle = ParseFontStyle(ComponentPropertiesElement.GetAttrByPath("Font.Style"));
            properties.TextProperties.FontStyle = (FontStyle & DelphiFontStyle.fsItalic) != 0 ? FontStyles.Italic : FontStyles.Normal;
            properties.TextProperties.FontWeight = (FontStyle & DelphiFontStyle.fsBold) != 0 ? FontWeights.Bold : FontWeights.Normal;

            properties.TextProperties.ForeColor = Parsers.ParseColor(ComponentPropertiesElement.GetAttr("TextColor"), TextProperties.DefaultForeColor);
            
            properties.TextWrapping = TextWrappingStringConverter.Convert(ComponentPropertiesElement.GetAttr("WordWrap"), TextWrapping.NoWrap);

            return properties;
        }

        /// <summary>
        /// Builds the same text block as SlideLabelCreator but sets no Name and reads no fade
        /// effect, so it never stores anything in Tag.
        /// </summary>
        private static FrameworkElement SlideLinkLabelCreator(int Index, XElement ComponentPropertiesElement, Size DesignWindowSize, WorkMode WorkMode)
        {
            CaptionProperties CaptionProperties = ReadComponentCaptionProperties(ComponentPropertiesElement, DesignWindowSize);

            string Caption = XElementEx.GetAttr(ComponentPropertiesElement, "Caption");

            FrameworkElement CaptionElement = SlideHelper.CreateCaptionAsTextBlock(Caption, CaptionProperties, 96);
            ProcessComponentLocation(ComponentPropertiesElement, CaptionElement, DesignWindowSize, false);

            return CaptionElement;
        }

        /// <summary>
        /// Builds a caption text block named from its index. When a fade is enabled, the fade
        /// animation is wrapped in a ParallelTimeline and stored in the element's Tag; otherwise
        /// Tag is left untouched.
        /// </summary>
        private static FrameworkElement SlideLabelCreator(int Index, XElement ComponentPropertiesElement, Size DesignWindowSize, WorkMode WorkMode)
        {
            CaptionProperties CaptionProperties = ReadComponentCaptionProperties(ComponentPropertiesElement, DesignWindowSize);
            string Caption = XElementEx.GetAttr(ComponentPropertiesElement, "Caption");

            FrameworkElement CaptionElement = SlideHelper.CreateCaptionAsTextBlock(Caption, CaptionProperties, 96);
            // Gives the element a Name that is unique within one component list, because each
            // index is used once there.
            CaptionElement.Name = ComponentBaseName + Index.ToString();

            // Fade in/out effect
            FadeEffect FadeEffect = ReadFadeEffect(ComponentPropertiesElement);
            // The timeline is built only when at least one direction is enabled; without one the
            // element carries no animation.
            if (FadeEffect.FadeIn.Enabled || FadeEffect.FadeOut.Enabled)
            {
                Timeline Timeline = CreateFadeEffectTimeline(CaptionElement, FadeEffect);
                ParallelTimeline ptl = new ParallelTimeline();
                ptl.Children.Add(Timeline);

                CaptionElement.Tag = ptl;
            }

            // Positioning passes UseSize false, so the label sizes itself to its text.
            ProcessComponentLocation(ComponentPropertiesElement, CaptionElement, DesignWindowSize, false);

            return CaptionElement;
        }

        /// <summary>
        /// Builds an image element from the stored ImageFilePath after Utils.FixPath has been
        /// applied. The element is positioned and sized from the stored bounds.
        /// </summary>
        private static FrameworkElement SlideImageBoxCreator(int Index, XElement ComponentPropertiesElement, Size DesignWindowSize, WorkMode WorkMode)
        {
            string ImageFilePath = Utils.FixPath(ComponentPropertiesElement.GetAttrByPath("ImageFilePath.FilePath", ""));

            Controls.Image Element = new Controls.Image();
            // RelativeOrAbsolute lets the path be either a relative or an absolute URI.
            Element.Source = new BitmapImage(new Uri(ImageFilePath, UriKind.RelativeOrAbsolute));
            // Uniform with DownOnly shrinks a large image to fit the stored box while keeping its
            // aspect ratio, but never enlarges an image beyond its natural size.
            Element.Stretch = Stretch.Uniform;
            Element.StretchDirection = StretchDirection.DownOnly;
            RenderOptions.SetBitmapScalingMode(Element, BitmapScalingMode.HighQuality);

            // Passes UseSize true, so the stored Width and Height become the element's fixed size.
            ProcessComponentLocation(ComponentPropertiesElement, Element, DesignWindowSize, true);

            return Element;
        }

        /// <summary>
        /// Builds a video element whose type depends on WorkMode: a MediaElement in Player mode,
        /// otherwise a VideoBox. With FillSlideArea set, the stored location is ignored and the
        /// element fills its parent.
        /// </summary>
        private static FrameworkElement SlideVideoBoxCreator(int Index, XElement ComponentPropertiesElement, Size DesignWindowSize, WorkMode WorkMode)
        {
            string VideoFilePath = ComponentPropertiesElement.GetAttrByPath("VideoFilePath.FilePath", "");
            // Both flags default to false when the attribute is absent.
            bool FillSlideArea = TypeConverters.BoolStringConverter.Convert(XElementEx.GetAttr(ComponentPropertiesElement, "FillSlideArea"), false);
            bool StretchVideo = TypeConverters.BoolStringConverter.Convert(XElementEx.GetAttr(ComponentPropertiesElement, "StretchVideo"), false);

            FrameworkElement VideoElement;
            // A stretched video fills its area; otherwise it keeps its aspect ratio.
            Stretch VideoStretch = StretchVideo ? Stretch.Fill : Stretch.Uniform;

            // Only the Player mode gets a MediaElement. The VideoBox receives the same stretch
            // through its MainImage.
            if (WorkMode == WorkMode.Player)
            {
                VideoElement = new MediaElement() { Source = new Uri(VideoFilePath, UriKind.RelativeOrAbsolute), Stretch = VideoStretch };
            }
            else
            {
                AnControls.VideoBox VideoBox = new AnControls.VideoBox(VideoFilePath);
                VideoBox.MainImage.Stretch = VideoStretch;
                VideoElement = VideoBox;
            }

            if (FillSlideArea)
            {
                // A zero margin, NaN (auto) width and height and Stretch alignment together make
                // the element take all the space its parent gives it.
                VideoElement.Margin = new Thickness(0.0);
                VideoElement.Width = double.NaN;
                VideoElement.Height = double.NaN;
                VideoElement.HorizontalAlignment = HorizontalAlignment.Stretch;
                VideoElement.VerticalAlignment = VerticalAlignment.Stretch;
            }
            else
                ProcessComponentLocation(ComponentPropertiesElement, VideoElement, DesignWindowSize, true);

            return VideoElement;
        }

        /// <summary>
        /// Turns the stored Left, Top, Width and Height plus the position relations into WPF
        /// alignment and margin. Left and Top are kept as they are for a Left or Top relation. For
        /// Center and Right (or Bottom) they are recomputed against the center or far edge of
        /// DesignWindowSize, as the switches below show.
        /// </summary>
        private static void ProcessComponentLocation(XElement ComponentPropertiesElement, FrameworkElement FrameworkElement, Size DesignWindowSize, bool UseSize)
        {
            // The design window's midpoint: (512, 384) for the 1024×768 default.
            Point ScreenCenter = new Point(DesignWindowSize.Width / 2.0, DesignWindowSize.Height / 2.0);

            // Values are parsed as whole numbers with 0 as fallback and then widened to double.
            double markerLeft = Parsers.ParseInt32(ComponentPropertiesElement.GetAttr("Left"), 0);
            double markerTop = Parsers.ParseInt32(ComponentPropertiesElement.GetAttr("Top"), 0);
            double markerWidth = Parsers.ParseInt32(ComponentPropertiesElement.GetAttr("Width"), 0);
            double markerHeight = Parsers.ParseInt32(ComponentPropertiesElement.GetAttr("Height"), 0);

            // A missing or unrecognized relation falls back to Left and Top, so the stored values
            // are used as plain offsets.
            HorizontalAlignment HorzPositionRelation = HorzPositionRelationStringConverter.Convert(XElementEx.GetAttrByPath(ComponentPropertiesElement, "PositionRelation.Horizontal"), HorizontalAlignment.Left);
            VerticalAlignment VertPositionRelation = VertPositionRelationStringConverter.Convert(XElementEx.GetAttrByPath(ComponentPropertiesElement, "PositionRelation.Vertical"), VerticalAlignment.Top);

            // Center: Left 612 in a 1024-wide window gives -(512 - 612) = 100. Right: Left 924
            // gives -(1024 - 924) = -100. The Left case keeps the stored value.
            switch (HorzPositionRelation)
            {
                case HorizontalAlignment.Center: markerLeft = -(ScreenCenter.X - markerLeft); break;
                case HorizontalAlignment.Right: markerLeft = -(DesignWindowSize.Width - markerLeft); break;
            }

            // Center: Top 484 in a 768-high window gives -(384 - 484) = 100. Bottom: Top 700 gives
            // -(768 - 700) = -68.
            switch (VertPositionRelation)
            {
                case VerticalAlignment.Center: markerTop = -(ScreenCenter.Y - markerTop); break;
                case VerticalAlignment.Bottom: markerTop = -(DesignWindowSize.Height - markerTop); break;
            }

            // The relation also becomes the element's alignment, so the recomputed offset is
            // applied to an element already anchored at that center or edge.
            FrameworkElement.HorizontalAlignment = HorzPositionRelation;
            FrameworkElement.VerticalAlignment = VertPositionRelation;
            FrameworkElement.Margin = new Thickness(markerLeft, markerTop, 0.0, 0.0);

            // Only the image and video boxes pass true. Captions keep their content-driven size and
            // ignore the stored Width/Height.
            if (UseSize)
            {
                FrameworkElement.Width = markerWidth;
                FrameworkElement.Height = markerHeight;
            }
        }

        /// <summary>
        /// Reads one slide's properties. Advance type, picture view mode and duration fall back to
        /// Automatic, Fit and SlideProperties.DefaultDuration. The optional adornment, transition
        /// and motion sections update the objects the new SlideProperties already holds, keeping
        /// their defaults when a section is missing.
        /// </summary>
        public static SlideProperties ReadSlideProperties(XElement SlidePropertiesElement)
        {
            SlideProperties SlideProperties = new SlideProperties();

            SlideProperties.AdvanceType = AdvanceTypeStringConverter.Convert(SlidePropertiesElement.GetAttr("AdvanceType"), AdvanceType.Automatic);
            SlideProperties.PictureViewMode = PictureViewModeStringConverter.Convert(SlidePropertiesElement.GetAttr("PictureViewMode"), PictureViewMode.Fit);
            // DurationTicks holds 100-nanosecond ticks: a value of 50000000 gives a five-second
            // slide.
            SlideProperties.Duration = TimeSpan.FromTicks(Parsers.ParseInt64(SlidePropertiesElement.GetAttr("DurationTicks"), SlideShowProject.SlideProperties.DefaultDuration.Ticks));

            // ReadCaptionProperties and ReadBackgroundProperties both accept a null element and
            // then return default objects.
            SlideProperties.CaptionProperties = ReadCaptionProperties(SlidePropertiesElement.Element("CaptionProperties"));

            SlideProperties.BackgroundProperties = ReadBackgroundProperties(SlidePropertiesElement.Element("BackgroundProperties"));

            XElement ElementPictureAdornmentProperties = SlidePropertiesElement.Element("PictureAdornmentProperties");
            if (ElementPictureAdornmentProperties != null)
            {
                ReadPictureAdornmentProperties(SlideProperties.PictureAdornmentProperties, ElementPictureAdornmentProperties);
            }

            XElement ElementTransitionEffectProperties = SlidePropertiesElement.Element("TransitionProperties");
            if (ElementTransitionEffectProperties != null)
            {
                ReadTransitionEffectProperties(SlideProperties.TransitionEffectProperties, ElementTransitionEffectProperties);
            }

            XElement ElementMotionEffectProperties = SlidePropertiesElement.Element("MotionProperties");
            if (ElementMotionEffectProperties != null)
            {
                ReadMotionEffectProperties(SlideProperties.MotionEffectProperties, ElementMotionEffectProperties);
            }

            return SlideProperties;
        }

        /// <summary>
        /// Reads the AutoRepeat and AutoShuffle flags (both default false) and the playlist. Each
        /// SoundItem is built with the list that will hold it, and then added to that list in
        /// document order.
        /// </summary>
        private static SoundProperties ReadSoundProperties(XElement SoundPropertiesElement)
        {
            SoundProperties SoundProperties = new SoundProperties();

            SoundProperties.AutoRepeat = TypeConverters.BoolStringConverter.Convert(XElementEx.GetAttr(SoundPropertiesElement, "AutoRepeat"), false);
            SoundProperties.AutoShuffle = TypeConverters.BoolStringConverter.Convert(XElementEx.GetAttr(SoundPropertiesElement, "AutoShuffle"), false);

            // Reads PlaylistCollection from the sound element; a missing Items child leaves the
            // playlist empty.
            XElement PlaylistItemsElement = SoundPropertiesElement.Element("PlaylistCollection").Element("Items");
            if (PlaylistItemsElement != null)
            {
                IEnumerable<XElement> ItemElements = PlaylistItemsElement.Elements();

                foreach (XElement ItemElement in ItemElements)
                {
                    SoundItem SoundItem = new SoundItem(SoundProperties.SoundList);
                    SoundItem.FilePath = XElementEx.GetAttr(ItemElement, "FilePath");

                    SoundProperties.SoundList.Add(SoundItem);
                }
            }

            return SoundProperties;
        }

        /// <summary>
        /// Reads the project-wide settings. AutoRepeat, AutoShuffle, ShowCaptions and ShowToolbar
        /// default to true, and ShowTimer defaults to false. The toolbar defaults to the top right.
        /// </summary>
        private static ProjectProperties ReadProjectProperties(XElement ProjectPropertiesElement)
        {
            ProjectProperties ProjectProperties = new ProjectProperties();

            ProjectProperties.AutoRepeat = TypeConverters.BoolStringConverter.Convert(ProjectPropertiesElement.GetAttr("AutoRepeat"), true);
            ProjectProperties.AutoShuffle = TypeConverters.BoolStringConverter.Convert(ProjectPropertiesElement.GetAttr("AutoShuffle"), true);
            ProjectProperties.ShowCaptions = TypeConverters.BoolStringConverter.Convert(ProjectPropertiesElement.GetAttr("ShowCaptions"), true);
            ProjectProperties.ShowTimer = TypeConverters.BoolStringConverter.Convert(ProjectPropertiesElement.GetAttr("ShowTimer"), false);
            ProjectProperties.ShowToolbar = TypeConverters.BoolStringConverter.Convert(ProjectPropertiesElement.GetAttr("ShowToolbar"), true);

            ProjectProperties.ToolbarHorzAlignment = LayoutHorzAligmentStringConverter.Convert(ProjectPropertiesElement.GetAttr("ToolbarHorzPosition"), HorizontalAlignment.Right);
            ProjectProperties.ToolbarVertAlignment = LayoutVertAligmentStringConverter.Convert(ProjectPropertiesElement.GetAttr("ToolbarVertPosition"), VerticalAlignment.Top);

            // The toolbar command set is combined from all names in the stored set by
            // ParseFullScreenCommands.
            ProjectProperties.ToolbarCommands = ParseFullScreenCommands(ProjectPropertiesElement.GetAttr("ToolbarCommands"));

            // A new ThumbPanelProperties replaces the one on ProjectProperties. ShowNavPanel is
            // read from the attribute named NavPanel and defaults to false; ShowThumbPanel
            // defaults to true.
            XElement ThumbPanelPropertiesElement = ProjectPropertiesElement.Element("ThumbPanelProperties");
            ThumbPanelProperties ThumbPanelProperties = new ThumbPanelProperties();
            ThumbPanelProperties.ShowThumbPanel = TypeConverters.BoolStringConverter.Convert(ThumbPanelPropertiesElement.GetAttr("ShowThumbPanel"), true);
            ThumbPanelProperties.ShowNavPanel = TypeConverters.BoolStringConverter.Convert(ThumbPanelPropertiesElement.GetAttr("NavPanel"), false);
            ProjectProperties.ThumbPanelProperties = ThumbPanelProperties;
            


            // Only the background is read from the common slide properties; the rest of
            // CommonSlideProperties keeps its constructed values.
            XElement CommonSlidePropertiesElement = ProjectPropertiesElement.Element("CommonSlideProperties");
            if (CommonSlidePropertiesElement != null)
            {
                XElement BackgroundPropertiesElement = CommonSlidePropertiesElement.Element("BackgroundProperties");
                ProjectProperties.CommonSlideProperties.BackgroundProperties = ReadBackgroundProperties(BackgroundPropertiesElement);
            }

            XElement FormLayoutPropertiesElement = ProjectPropertiesElement.Element("FormLayoutProperties");
            ProjectProperties.FormLayoutProperties = ReadFormLayoutProperties(FormLayoutPropertiesElement);

            return ProjectProperties;
        }

        /// <summary>
        /// Reads the player window layout, which defaults to fullscreen with a Percent size unit
        /// and a Dialog border. Both the percent size and the pixel size are read and stored,
        /// whatever SizeUnit says.
        /// </summary>
        public static FormLayoutProperties ReadFormLayoutProperties(XElement Element)
        {
            FormLayoutProperties LayoutProperties = new FormLayoutProperties();

            LayoutProperties.LayoutMode = FormLayoutModeStringConverter.Convert(XElementEx.GetAttr(Element, "LayoutMode"), FormLayoutMode.Fullscreen);
            LayoutProperties.MonitorIndex = Parsers.ParseInt32(XElementEx.GetAttr(Element, "MonitorIndex"), FormLayoutProperties.DefaultMonitorIndex);

            // The defaults are cast to int before parsing, so a fractional default size would be
            // truncated: 80.6 becomes 80.
            int PercentWidth = Parsers.ParseInt32(XElementEx.GetAttr(Element, "PercentWidth"), (int)FormLayoutProperties.DefaultPercentSize.Width);
            int PercentHeight = Parsers.ParseInt32(XElementEx.GetAttr(Element, "PercentHeight"), (int)FormLayoutProperties.DefaultPercentSize.Height);
            LayoutProperties.PercentSize = new Size(PercentWidth, PercentHeight);

            int PixelWidth = Parsers.ParseInt32(XElementEx.GetAttr(Element, "PixelWidth"), (int)FormLayoutProperties.DefaultPixelSize.Width);
            int PixelHeight = Parsers.ParseInt32(XElementEx.GetAttr(Element, "PixelHeight"), (int)FormLayoutProperties.DefaultPixelSize.Height);
            LayoutProperties.PixelSize = new Size(PixelWidth, PixelHeight);

            LayoutProperties.SizeUnit = SizeUnitStringConverter.Convert(XElementEx.GetAttr(Element, "SizeUnit"), SizeUnit.Percent);
            LayoutProperties.WindowBorderStyle = WindowBorderStyleStringConverter.Convert(XElementEx.GetAttr(Element, "WindowBorderStyle"), WindowBorderStyle.Dialog);
            LayoutProperties.WindowCaption = XElementEx.GetAttr(Element, "WindowCaption");

            return LayoutProperties;
        }

        /// <summary>
        /// Fills an existing TransitionEffectProperties. The duration is read in ticks, and the
        /// effect type falls back to Random when the attribute is missing or unrecognized.
        /// </summary>
        private static void ReadTransitionEffectProperties(TransitionEffectProperties Properties, XElement Element)
        {
            Properties.Duration = TimeSpan.FromTicks(Parsers.ParseInt64(XElementEx.GetAttr(Element, "DurationTicks"), TransitionEffectProperties.DefaultDuration.Ticks));

            Properties.Type = TransitionEffectTypeStringConverter.Convert(XElementEx.GetAttr(Element, "EffectType"), TransitionEffectType.Random);
            Properties.Path = XElementEx.GetAttr(Element, "Path");

            // Clearing first means the result holds only the effects listed in this element,
            // whatever the object held before.
            Properties.DisabledEffects.Clear();
            XElement DisabledEffectsElement = Element.GetElementByPath("DisabledEffects.Items");
            if (DisabledEffectsElement != null)
            {
                // Each attribute of DisabledEffects/Items contributes its value; attribute names
                // are not used.
                foreach (XAttribute attr in DisabledEffectsElement.Attributes())
                {
                    Properties.DisabledEffects.Add(attr.Value);
                }
            }
        }

        /// <summary>
        /// Fills an existing MotionEffectProperties; the effect type defaults to None. The custom
        /// item and the random range are replaced only when their elements exist.
        /// </summary>
        private static void ReadMotionEffectProperties(MotionEffectProperties Properties, XElement MotionEffectPropertiesElement)
        {
            Properties.EffectType = MotionEffectTypeStringConverter.Convert(XElementEx.GetAttr(MotionEffectPropertiesElement, "EffectType"), MotionEffectType.None);

            XElement CustomItemElement = MotionEffectPropertiesElement.Element("CustomItem");
            if (CustomItemElement != null)
            {
                Properties.CustomItem = ReadMotionEffectItem(CustomItemElement);
            }

            XElement RandomRangeElement = MotionEffectPropertiesElement.Element("RandomRange");
            if (RandomRangeElement != null)
            {
                // A missing position element gives a default position: zoom 1.0 and no pan.
                Properties.RandomRange.StartingFromPosition = ReadMotionEffectPosition(RandomRangeElement.Element("StartingFromPosition"));
                Properties.RandomRange.StartingToPosition = ReadMotionEffectPosition(RandomRangeElement.Element("StartingToPosition"));
                Properties.RandomRange.EndingFromPosition = ReadMotionEffectPosition(RandomRangeElement.Element("EndingFromPosition"));
                Properties.RandomRange.EndingToPosition = ReadMotionEffectPosition(RandomRangeElement.Element("EndingToPosition"));
            }

            // Items from EffectCollection/Items are appended to whatever EffectList already holds;
            // the list is not cleared first.
            XElement ItemsElement = MotionEffectPropertiesElement.Element("EffectCollection").Element("Items");
            if (ItemsElement != null)
            {
                IEnumerable<XElement> ItemElements = ItemsElement.Elements();

                foreach (XElement ItemElement in ItemElements)
                {
                    Properties.EffectList.Add(ReadMotionEffectItem(ItemElement));
                }
            }
        }

        /// <summary>
        /// A null element gives a default item. Duration is stored in milliseconds and may be
        /// fractional; it defaults to MotionEffectProperties.DefaultDuration.
        /// </summary>
        private static MotionEffectItem ReadMotionEffectItem(XElement ItemElement)
        {
            MotionEffectItem Item = new MotionEffectItem();

            if (ItemElement != null)
            {
                Item.Duration = TimeSpan.FromMilliseconds(Parsers.ParseDouble(XElementEx.GetAttr(ItemElement, "Duration"), MotionEffectProperties.DefaultDuration.TotalMilliseconds));
                Item.DurationType = MotionEffectDurationTypeStringConverter.Convert(XElementEx.GetAttr(ItemElement, "DurationType"), MotionEffectDurationType.Default);
                Item.StartingPosition = ReadMotionEffectPosition(ItemElement.Element("StartingPosition"));
                Item.EndingPosition = ReadMotionEffectPosition(ItemElement.Element("EndingPosition"));
            }

            return Item;
        }

        /// <summary>
        /// Stored percentages become fractions: ZoomPercent 150 gives Zoom 1.5 and PanHorzPercent
        /// -25 gives PanHorz -0.25. A missing element gives zoom 1.0 (100 percent) with no pan.
        /// </summary>
        private static MotionEffectPosition ReadMotionEffectPosition(XElement PositionElement)
        {
            MotionEffectPosition Position = new MotionEffectPosition();

            if (PositionElement != null)
            {
                Position.Zoom = Parsers.ParseDouble(XElementEx.GetAttr(PositionElement, "ZoomPercent"), 100.0) / 100.0;
                Position.PanHorz = Parsers.ParseDouble(XElementEx.GetAttr(PositionElement, "PanHorzPercent"), 0.0) / 100.0;
                Position.PanVert = Parsers.ParseDouble(XElementEx.GetAttr(PositionElement, "PanVertPercent"), 0.0) / 100.0;
            }

            return Position;
        }

        /// <summary>
        /// OR-s the bits of every name in the parsed set. The names fsBold and fsItalic give 0x1 |
        /// 0x2 = 0x3. A name the table lacks converts to fsNone, which adds no bits, and an empty
        /// set gives fsNone.
        /// </summary>
        private static DelphiFontStyle ParseFontStyle(string s)
        {
            DelphiFontStyle Style = DelphiFontStyle.fsNone;

            string[] fonts = Parsers.ParseSet(s);
            foreach (string font in fonts)
            {
                Style = Style | DelphiFontStyleStringConverter.Convert(font, DelphiFontStyle.fsNone);
            }

            return Style;
        }

        /// <summary>
        /// Reads the per-slide caption layout. The caption defaults to center-bottom with centered,
        /// unwrapped text. A null element returns the constructed defaults straight away.
        /// </summary>
        private static CaptionProperties ReadCaptionProperties(XElement CaptionPropertiesElement)
        {
            CaptionProperties CaptionProperties = new CaptionProperties();
            if (CaptionPropertiesElement == null) return CaptionProperties;

            CaptionProperties.HorzAlignment = LayoutHorzAligmentStringConverter.Convert(XElementEx.GetAttr(CaptionPropertiesElement, "LayoutHorzAlignment"), HorizontalAlignment.Center);
            CaptionProperties.VertAlignment = LayoutVertAligmentStringConverter.Convert(XElementEx.GetAttr(CaptionPropertiesElement, "LayoutVertAlignment"), VerticalAlignment.Bottom);

            CaptionProperties.TextAlignment = TextAligmentStringConverter.Convert(XElementEx.GetAttr(CaptionPropertiesElement, "Alignment"), TextAlignment.Center);
            CaptionProperties.TextWrapping = TextWrappingStringConverter.Convert(XElementEx.GetAttr(CaptionPropertiesElement, "WordWrap"), TextWrapping.NoWrap);

            // Each margin side falls back on its own to CaptionProperties.DefaultMarginSize.
            CaptionProperties.Margin = ReadMargins(CaptionPropertiesElement, SlideShowProject.CaptionProperties.DefaultMarginSize);

            XElement TextPropertiesElement = CaptionPropertiesElement.Element("TextProperties");
            if (TextPropertiesElement != null)
            {
                SlideShowProject.TextProperties TextProperties = CaptionProperties.TextProperties;

                // Font name, size and style are read only when TextProperties exists; the font
                // name falls back to Tahoma.
                TextProperties.FontName = XElementEx.GetAttr(TextPropertiesElement, "FontName", "Tahoma");
                TextProperties.FontSize = Parsers.ParseDouble(XElementEx.GetAttr(TextPropertiesElement, "FontSize"), SlideShowProject.TextProperties.DefaultFontSize);

                DelphiFontStyle FontStyle = ParseFontStyle(XElementEx.GetAttr(TextPropertiesElement, "FontStyle"));

                TextProperties.FontStyle = (FontStyle & DelphiFontStyle.fsItalic) != 0 ? FontStyles.Italic : FontStyles.Normal;
                TextProperties.FontWeight = (FontStyle & DelphiFontStyle.fsBold) != 0 ? FontWeights.Bold : FontWeights.Normal;
            }

            CaptionProperties.TextProperties.ForeColor = Parsers.ParseColor(XElementEx.GetAttr(TextPropertiesElement, "ForeColor"), SlideShowProject.TextProperties.DefaultForeColor);

            // Shadow and shape are read from ShadowProperties and ShapeProperties here, while the
            // component caption reads the Shadow and Shape elements.
            CaptionProperties.ShadowProperties = ReadShadowProperties(CaptionPropertiesElement.Element("ShadowProperties"));
            CaptionProperties.ShapeProperties = ReadShapeProperties(CaptionPropertiesElement.Element("ShapeProperties"));

            return CaptionProperties;
        }

        /// <summary>
        /// A null element gives the constructed shadow. Otherwise DropShadow defaults to false and
        /// the depth, direction and color fall back to the ShadowProperties defaults.
        /// </summary>
        private static ShadowProperties ReadShadowProperties(XElement Element)
        {
            SlideShowProject.ShadowProperties ShadowProperties = new ShadowProperties();

            if (Element != null)
            {
                ShadowProperties.DropShadow = TypeConverters.BoolStringConverter.Convert(XElementEx.GetAttr(Element, "DropShadow"), false);
                ShadowProperties.Depth = Parsers.ParseDouble(XElementEx.GetAttr(Element, "Depth"), SlideShowProject.ShadowProperties.DefaultDepth);
                ShadowProperties.Direction = Parsers.ParseDouble(XElementEx.GetAttr(Element, "Direction"), SlideShowProject.ShadowProperties.DefaultDirection);
                ShadowProperties.Color = Parsers.ParseColor(XElementEx.GetAttr(Element, "Color"), SlideShowProject.ShadowProperties.DefaultColor);
            }

            return ShadowProperties;
        }

        /// <summary>
        /// A null element gives the constructed shape. Otherwise DrawShape defaults to true, and
        /// each brush is replaced only when its brush element exists, using only its SolidColor
        /// attribute.
        /// </summary>
        private static ShapeProperties ReadShapeProperties(XElement Element)
        {
            ShapeProperties ShapeProperties = new ShapeProperties();

            if (Element != null)
            {
                ShapeProperties.DrawShape = TypeConverters.BoolStringConverter.Convert(XElementEx.GetAttr(Element, "DrawShape"), true);
                ShapeProperties.LineThickness = Parsers.ParseDouble(XElementEx.GetAttr(Element, "LineThickness"), SlideShowProject.ShapeProperties.DefaultLineThickness);
                ShapeProperties.CornerRadius = Parsers.ParseDouble(XElementEx.GetAttr(Element, "RoundedRectangleRadius"), SlideShowProject.ShapeProperties.DefaultCornerRadius);

                XElement FillBrushElement = Element.Element("FillBrushProperties");
                if (FillBrushElement != null)
                {
                    Color Color = Parsers.ParseColor(XElementEx.GetAttr(FillBrushElement, "SolidColor"), SlideShowProject.ShapeProperties.DefaultFillColor);
                    ShapeProperties.FillBrush = new SolidColorBrush(Color);
                    // A frozen brush cannot be changed afterwards, and WPF allows it to be used
                    // from threads other than the one that created it.
                    ShapeProperties.FillBrush.Freeze();
                }
                XElement LineBrushElement = Element.Element("LineBrushProperties");
                if (LineBrushElement != null)
                {
                    Color Color = Parsers.ParseColor(XElementEx.GetAttr(LineBrushElement, "SolidColor"), SlideShowProject.ShapeProperties.DefaultLineColor);
                    ShapeProperties.LineBrush = new SolidColorBrush(Color);
                    ShapeProperties.LineBrush.Freeze();
                }
            }

            return ShapeProperties;
        }

        /// <summary>
        /// Converts degrees to a unit vector: 0 gives (1, 0) and 90 gives approximately (0, 1),
        /// since the cosine is not exactly zero in floating point.
        /// </summary>
        private static Point EndPointFromAngle(double angle)
        {
            angle = angle / 180 * Math.PI;
            Point p = new Point(Math.Cos(angle), Math.Sin(angle));
            return p;
        }

        /// <summary>
        /// StartPoint keeps the WPF default of (0, 0) in relative units, so 0 degrees runs from the
        /// left edge to the right edge and 90 degrees from the top to the bottom, with the start
        /// color at offset 0 and the end color at offset 1.
        /// </summary>
        private static LinearGradientBrush CreateLinearGradientBrush(Color startColor, Color endColor, double angle)
        {
            LinearGradientBrush brush = new LinearGradientBrush()
            {
                EndPoint = EndPointFromAngle(angle),
                GradientStops =
                {
                    CreateGradientStop(startColor, 0.0), CreateGradientStop(endColor, 1.0),
                }
            };

            return brush;
        }

        private static GradientStop CreateGradientStop(Color Color, double Offset)
        {
            GradientStop GradientStop = new GradientStop()
            {
                Color = Color,
                Offset = Offset
            };

            return GradientStop;
        }

        /// <summary>
        /// Builds the background fill brush. A null element returns the constructed defaults.
        /// Otherwise the stored type selects a solid color, a two-color linear gradient or a
        /// picture, with Color as the fallback type. Transparent, and any type without a case,
        /// leaves FillBrush null.
        /// </summary>
        public static BackgroundProperties ReadBackgroundProperties(XElement BackgroundPropertiesElement)
        {
            BackgroundProperties BackgroundProperties = new BackgroundProperties();

            if (BackgroundPropertiesElement == null) return BackgroundProperties;

            // Starting from null means a Transparent background ends with no brush, not the
            // constructed default brush.
            BackgroundProperties.FillBrush = null;

            BackgroundType BackgroundType = BackgroundTypeStringConverter.Convert(BackgroundPropertiesElement.GetAttr("BackgroundType"), BackgroundType.Color);

            switch (BackgroundType)
            {
                case BackgroundType.Color:
                    {
                        Color Color = Parsers.ParseColor(BackgroundPropertiesElement.GetAttr("SolidBackColor"), SlideShowProject.BackgroundProperties.DefaultFillColor);
                        BackgroundProperties.FillBrush = new SolidColorBrush(Color);
                    }
                    break;
                case BackgroundType.Gradient:
                    {
                        Color BeginColor = Parsers.ParseColor(BackgroundPropertiesElement.GetAttr("GradientBeginColor"), BackgroundProperties.DefaultGradientBeginColor);
                        Color EndColor = Parsers.ParseColor(BackgroundPropertiesElement.GetAttr("GradientEndColor"), BackgroundProperties.DefaultGradientEndColor);
                        double Angle = GradientFillStyleStringConverter.Convert(BackgroundPropertiesElement.GetAttr("GradientFillStyle"), BackgroundProperties.DefaultGradientAngle);

                        Brush brush = CreateLinearGradientBrush(BeginColor, EndColor, Angle);
                        BackgroundProperties.FillBrush = brush;
                    }
                    break;

                case BackgroundType.Picture:
                    {
                        PictureViewMode ViewMode = PictureViewModeStringConverter.Convert(BackgroundPropertiesElement.GetAttr("PictureViewMode"), PictureViewMode.Stretch);

                        ImageBrush pb = new ImageBrush();
                        // UniformToFill remains only if the view mode matches none of the cases
                        // below; the fallback mode itself is Stretch.
                        pb.Stretch = Stretch.UniformToFill;

                        // Tile and Fit both draw the picture at its natural size; Stretch keeps
                        // the aspect ratio within the area, and CropToFill fills the area and
                        // crops the overflow.
                        switch (ViewMode)
                        {
                            case PictureViewMode.Tile:
                                pb.Stretch = Stretch.None;
                                break;
                            case PictureViewMode.Fit:
                                pb.Stretch = Stretch.None;
                                break;
                            case PictureViewMode.Stretch:
                                pb.Stretch = Stretch.Uniform;
                                break;
                            case PictureViewMode.CropToFill:
                                pb.Stretch = Stretch.UniformToFill;
                                break;
                        }

                        string PictureFilePath = BackgroundPropertiesElement.GetAttr("PictureFilePath");
                        // An empty path falls through to the solid color below, so a picture
                        // background without a file still gets a fill.
                        if (PictureFilePath != "")
                        {
                            BitmapImage bi = new BitmapImage();
                            bi.BeginInit();
                            // Read whole at EndInit, so the file can be closed right after it.
                            bi.CacheOption = BitmapCacheOption.OnLoad;
                            // FileMode.Open throws FileNotFoundException when the file does not
                            // exist, and the exception leaves this method.
                            bi.StreamSource = new FileStream(PictureFilePath, FileMode.Open, FileAccess.Read);
                            bi.EndInit();
                            bi.StreamSource.Close();
                            pb.ImageSource = bi;

                            if (ViewMode == PictureViewMode.Tile)
                            {
                                pb.TileMode = TileMode.Tile;
                                pb.ViewportUnits = BrushMappingMode.Absolute;
                                // The viewport is one bitmap in absolute units, so a 200×100
                                // picture repeats as 200×100 tiles starting at the top-left
                                // corner.
                                pb.Viewport = new Rect(0, 0, bi.Width, bi.Height);
                            }

                            BackgroundProperties.FillBrush = pb;
                        }
                        else
                        {
                            Color Color = Parsers.ParseColor(BackgroundPropertiesElement.GetAttr("SolidBackColor"), SlideShowProject.BackgroundProperties.DefaultFillColor);
                            BackgroundProperties.FillBrush = new SolidColorBrush(Color);
                        }
                    }
                    break;
            }

            // A Transparent background has no brush to freeze, so the null check is needed.
            if (BackgroundProperties.FillBrush != null)
            {
                BackgroundProperties.FillBrush.Freeze();
            }

            return BackgroundProperties;
        }

        /// <summary>
        /// Fills an existing PictureAdornmentProperties. Margins are used only when UseMargins is
        /// true (each side falling back to 10), and are otherwise zero even if a Margins element
        /// exists. Border and padding get frozen solid brushes and uniform thicknesses.
        /// </summary>
        private static void ReadPictureAdornmentProperties(PictureAdornmentProperties PictureAdornmentProperties, XElement Element)
        {
            bool UseMargins = TypeConverters.BoolStringConverter.Convert(XElementEx.GetAttr(Element, "UseMargins"), false);
            if (UseMargins)
            {
                PictureAdornmentProperties.Margin = ReadMargins(Element, 10.0);
            }
            else
            {
                PictureAdornmentProperties.Margin = new Thickness(0.0);
            }

            Color BorderColor = Parsers.ParseColor(Element.GetAttr("BorderColor"), SlideShowProject.PictureAdornmentProperties.DefaultBorderColor);
            PictureAdornmentProperties.BorderBrush = new SolidColorBrush(BorderColor);
            PictureAdornmentProperties.BorderBrush.Freeze();

            double BorderThickness = Parsers.ParseDouble(XElementEx.GetAttr(Element, "BorderThickness"), SlideShowProject.PictureAdornmentProperties.DefaultBorderSize);
            PictureAdornmentProperties.BorderThickness = new Thickness(BorderThickness);

            Color PaddingColor = Parsers.ParseColor(XElementEx.GetAttr(Element, "PaddingColor"), SlideShowProject.PictureAdornmentProperties.DefaultPaddingColor);
            PictureAdornmentProperties.PaddingBrush = new SolidColorBrush(PaddingColor);
            PictureAdornmentProperties.PaddingBrush.Freeze();

            double PaddingThickness = Parsers.ParseDouble(XElementEx.GetAttr(Element, "PaddingThickness"), SlideShowProject.PictureAdornmentProperties.DefaultPaddingSize);
            PictureAdornmentProperties.Padding = new Thickness(PaddingThickness);

            // The adornment shadow stores its depth in the attribute named Distance and its blur
            // in BlurSize. Direction is always the default because no direction is read, and all
            // four values stay unchanged when ShadowProperties is absent.
            XElement ShadowElement = Element.Element("ShadowProperties");
            if (ShadowElement != null)
            {
                PictureAdornmentProperties.ShadowProperties.DropShadow = TypeConverters.BoolStringConverter.Convert(XElementEx.GetAttr(ShadowElement, "DropShadow"), false);
                PictureAdornmentProperties.ShadowProperties.Depth = Parsers.ParseDouble(XElementEx.GetAttr(ShadowElement, "Distance"), SlideShowProject.ShadowProperties.DefaultDepth);
                PictureAdornmentProperties.ShadowProperties.Direction = SlideShowProject.ShadowProperties.DefaultDirection;
                PictureAdornmentProperties.ShadowProperties.Color = Parsers.ParseColor(XElementEx.GetAttr(ShadowElement, "Color"), SlideShowProject.ShadowProperties.DefaultColor);
                PictureAdornmentProperties.ShadowProperties.BlurRadius = Parsers.ParseDouble(XElementEx.GetAttr(ShadowElement, "BlurSize"), SlideShowProject.ShadowProperties.DefaultBlurRadius);
            }
        }

        /// <summary>
        /// Starts from a uniform thickness and overrides each side found under Margins. With
        /// default 10 and only Left="5" stored, the result is (5, 10, 10, 10); without Margins all
        /// sides are 10.
        /// </summary>
        private static Thickness ReadMargins(XElement ParentElement, double DefaultMarginSize)
        {
            Thickness margins = new Thickness(DefaultMarginSize);

            XElement MarginsElement = ParentElement.Element("Margins");
            if (MarginsElement != null)
            {
                margins.Left = Parsers.ParseDouble(XElementEx.GetAttr(MarginsElement, "Left"), DefaultMarginSize);
                margins.Top = Parsers.ParseDouble(XElementEx.GetAttr(MarginsElement, "Top"), DefaultMarginSize);
                margins.Right = Parsers.ParseDouble(XElementEx.GetAttr(MarginsElement, "Right"), DefaultMarginSize);
                margins.Bottom = Parsers.ParseDouble(XElementEx.GetAttr(MarginsElement, "Bottom"), DefaultMarginSize);
            }

            return margins;
        }

        /// <summary>
        /// OR-s every command name in the parsed set into one value, starting from fcNone. Names
        /// the table lacks convert to fcNone and add nothing, and an empty set gives fcNone.
        /// </summary>
        private static FullScreenCommands ParseFullScreenCommands(string s)
        {
            FullScreenCommands Commands = FullScreenCommands.fcNone;

            string[] cmdstrcoll = Parsers.ParseSet(s);
            foreach (string cmdstr in cmdstrcoll)
            {
                Commands = Commands | FullScreenCommandStringConverter.Convert(cmdstr, FullScreenCommands.fcNone);
            }

            return Commands;
        }
    }
}
