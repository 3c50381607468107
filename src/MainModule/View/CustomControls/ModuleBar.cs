#region

using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Lanreren.MainModule.Controller;

#endregion

namespace Lanreren.MainModule.View.CustomControls
{

    /*!
     @class ModuleBar
     
     @brief Displays module arranged one below the other each module can be selected
            The selection is than linked to an execution of the module 
     */
    public class ModuleBar : UserControl
    {

        #region private Attributes

        /// <summary>
        /// Holds every ModuleButton in the order added. Selection, clearing and disposal walk this
        /// container, not Controls.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private int _buttonHeight = 40;
        protected Color _gradientButtonDark = Color.FromArgb(150, 148, 178);
        protected Color _gradientButtonLight = Color.FromArgb(225, 226, 236);
        protected Color _gradientButtonHoverDark = Color.FromArgb(247, 192, 91);
        protected Color _gradientButtonHoverLight = Color.FromArgb(255, 255, 220);
        protected Color _gradientButtonSelectedDark = Color.FromArgb(239, 150, 21);
        protected Color _gradientButtonSelectedLight = Color.FromArgb(251, 230, 148);

        #endregion

        #region Properties

        [Category("Layout")]
        [Description("Height of menu bar buttons")]
        public int ButtonHeight { get { return _buttonHeight; } set { _buttonHeight = value; } }

        [Description("Dark gradient color of the button")]
        [Category("Appearance")]
        public Color GradientButtonNormalDark { get { return _gradientButtonDark; } set { _gradientButtonDark = value; } }
        [Category("Appearance")]
        [Description("Light gradient color of the button")]
        public Color GradientButtonNormalLight { get { return _gradientButtonLight; } set { _gradientButtonLight = value; } }
        [Description("Dark gradient color of the button when the mouse is moving over it")]
        [Category("Appearance")]
        public Color GradientButtonHoverDark { get { return _gradientButtonHoverDark; } set { _gradientButtonHoverDark = value; } }
        [Category("Appearance")]
        [Description("Light gradient color of the button when the mouse is moving over it")]
        public Color GradientButtonHoverLight { get { return _gradientButtonHoverLight; } set { _gradientButtonHoverLight = value; } }
        [Description("Dark gradient color of the seleced button")]
        [Category("Appearance")]
        public Color GradientButtonSelectedDark { get { return _gradientButtonSelectedDark; } set { _gradientButtonSelectedDark = value; } }
        [Description("Light gradient color of the seleced button")]
        [Category("Appearance")]
        public Color GradientButtonSelectedLight { get { return _gradientButtonSelectedLight; } set { _gradientButtonSelectedLight = value; } }
        #endregion

        #region Public Member

        /*!
         @name  constructor
         @brief initialize components and instanciate attributes
         */
        public ModuleBar()
        {
            InitializeComponent();
            // Created after InitializeComponent, which does not assign it. Buttons are tracked
            // only once AddButton registers them.
            components = new System.ComponentModel.Container();
        }

        /*!
         @name  AddButton
         @brief Creates a button from the text to be displayed.
         @param moduleId: unique id name for the module to be executed
         @param text text to be displayed on the button 
         @return ModuleBar.ModuleButton
         */
        public ModuleButton AddButton(string moduleId, string text)
        {
            // The constructor sets the base Parent, which adds the button to this bar's Controls.
            var button = new ModuleButton(this);
            button.ModuleId = moduleId;
            button.Text = text;
            button.Height = ButtonHeight;
            // With Dock Top, BringToFront makes each new button dock below the earlier ones, so
            // top-to-bottom order matches add order.
            button.Dock = DockStyle.Top;
            button.Size = new Size(375, ButtonHeight);
            button.BringToFront();
            // EnabledChanged updates only existing buttons, so a new one copies the bar's current
            // state.
            button.Enabled = Enabled;
            // Only buttons added here are seen by SelectButton, SelectNext, Clear and Dispose.
            components.Add(button);
            return button;
        }

        /*!
         @name  AddButton
         @brief Creates a button from text and image.
                Padding is set to five left and zero for the rest          
         @param moduleId: unique id name for the module to be executed
         @param text text to be displayed on the button 
         @param image icongraphic to be displayed on the button
         @return ModuleBar.ModuleButton
         */
        public ModuleButton AddButton(string moduleId, string text, Image image)
        {
            var button = AddButton(moduleId, text);
            button.Image = image;
            button.ModuleId = moduleId;
            // With left padding 5, OnPaint centres the icon at x = 23 and starts the text at x =
            // 46.
            button.Padding = new Padding(5, 0, 0, 0);
            return button;
        }
        #endregion

        #region private Member

        /*!
         @name  UnselectButtons
         @brief deselect all buttons 
         */
        protected void UnselectButtons()
        {
            foreach (Control control in components.Components)
            {
                if (control is ModuleButton)
                {
                    (control as ModuleButton).UnselectButton();
                }
            }
        }

        /*!
         @name  SelectButton
         @brief Select button and all other will be deselected.
                If module id is not found all buttons will be deselected.
         @param moduleID  unique name of the module
         */
        public void SelectButton(string moduleId)
        {
            foreach (Control control in components.Components)
            {
                if (control is ModuleButton)
                {
                    // Selecting a match also calls ChangeModule, so this switches the active
                    // module. An unknown id leaves every button unselected.
                    if ((control as ModuleButton).ModuleId == moduleId)
                    {
                        (control as ModuleButton).SelectButton();
                    }
                    else
                    {
                        (control as ModuleButton).UnselectButton();
                    }
                }
            }
            this.Invalidate();
        }
        
        /*!
         @name  SelectNext
         @brief Selects the next button visisble
         */
        public void SelectNext()
        {
            if (!this.Enabled)
                return;
            ModuleButton selectedButton = null;
            ModuleButton firstButton = null;
            ModuleButton nextButton = null;

            // Walks buttons in add order and skips hidden ones, wrapping to the first visible. For
            // visible A, B, C with C selected, A is selected next.
            foreach (var component in components.Components)
            {
                if (component is ModuleButton && (component as ModuleButton).Visible)
                {
                    if (firstButton == null)
                    {
                        // selected this button in case no second button is found
                        firstButton = component as ModuleButton;
                    }
                    if (selectedButton == null)
                    {
                        if ((component as ModuleButton).IsSelected)
                        {
                            selectedButton = component as ModuleButton;
                        }
                    }
                    else if(nextButton==null)
                    {
                        nextButton = component as ModuleButton;
                        // The first visible button is already known by now, so the walk can stop.
                        break;
                    }
                }
            }
            if (firstButton == null)
            {
                // no visible buttons at all
                return;
            }
            if (selectedButton == null)
            {
                // select the first button in case no button is selected
                firstButton.SelectButton();
            }
            else if (nextButton != null)
            {
                // select next button
                selectedButton.UnselectButton();
                nextButton.SelectButton();
            }
            else if (selectedButton != firstButton)
            {
                // select the first button in case there is no other to select
                selectedButton.UnselectButton();
                firstButton.SelectButton();
            }
            // else no other visible button in this module bar
            this.Invalidate(true);
        }

        private void ModuleBar_EnabledChanged(object sender, System.EventArgs e)
        {
            foreach (Control control in components.Components)
            {
                if (control is ModuleButton)
                {
                    // Disabling also unselects every button, so a disabled bar shows no selection.
                    // UnselectButton does not notify the controller.
                    control.Enabled = this.Enabled;
                    if (!this.Enabled)
                        (control as ModuleButton).UnselectButton();
                }
            }
        }

        /*!
         @name  Clear
         @brief removes all buttons and disposes them  
         @param guiHolder form in which the module is loaded buttons will be read from
         */
        public void Clear(Control guiHolder)
        {

            // Buttons are collected first and removed afterwards, so the container is not changed
            // while it is being enumerated.
            var listToRemove = new List<ModuleButton>();
            foreach (Control component in components.Components)
            {
                if (component is ModuleButton)
                {
                    listToRemove.Add((component as ModuleButton));
                }
            }
            foreach (var moduleButton in listToRemove)
            {
                // A module whose UI is showing is unloaded before its UI is taken off guiHolder.
                if (ModuleManager.GetModule(moduleButton.ModuleId).GetModuleUI().Visible)
                {
                    MainModuleController.Instance.UnloadModule();
                }
                components.Remove(moduleButton);
                this.Controls.Remove(moduleButton);
                moduleButton.Dispose();
                guiHolder.Controls.Remove(ModuleManager.GetModule(moduleButton.ModuleId).GetModuleUI());
            }
        }

#endregion

        #region protected - override methods

        /*!
         @name  OnPaintBackground
         @brief overrides the background of the control with a gradient. the colors have to be set via the Properties 
         @param e: PaintEventArgs see base
         */
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Draw a linear gradient background
            Rectangle rBack = ClientRectangle;
            // LinearGradientBrush rejects a rectangle with zero width or height, so painting needs
            // a non-empty client area.
            Brush b = new LinearGradientBrush(rBack, Color.White, this.BackColor, 225f);
            e.Graphics.FillRectangle(b, rBack);
            b.Dispose();
        }

        /*!
         @name  Dispose
         @brief disposes the components
         @param disposing see base
         */
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // Disposing the container also disposes every button added through AddButton.
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

#region Component Designer generated code

        /*!
         * @name InitializeComponent
         * @brief Required method for Designer support - do not modify
         *        the contents of this method with the code editor
         */
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ModuleBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ModuleBar";
            this.EnabledChanged += new System.EventHandler(this.ModuleBar_EnabledChanged);
            this.ResumeLayout(false);

        }
#endregion

        /*!
         @class ModuleButton
         @brief custom drawn button displaying icon and linked text
         */
        public class ModuleButton : Button
        {
            /// <summary>
            /// Chooses the hover gradient in OnPaint, and is kept in step by the mouse enter and
            /// leave overrides.
            /// </summary>
            protected bool IsMouseOver;
            
            /*!
             @name  Parent
             @brief references the parent for visual properties 
             */
            public new ModuleBar Parent { get; protected set; }
            
            /*!
             @name  ModuleID
             @brief string linking the parent to an id 
             */
            public string ModuleId { get; set; }
            
            /*!
             @name  IsSelected
             @brief shows whether this button is selected or not 
             */
            public bool IsSelected { get; protected set; }
             
            /*!
              @name  constructor 
             */
            public ModuleButton()
            {
                // Without a bar argument the button gets its own ModuleBar, so Parent is never
                // null in OnPaint or OnClick.
                Parent = new ModuleBar();
                base.Parent = Parent;
                IsSelected = false;
            }
            /*!
             @name  constructor
             @brief connectes button with the parent container
             @param parent: container holding all module buttons
             */
            public ModuleButton(ModuleBar parent)
            {
                // Setting the base Parent places the button in the bar's Controls, and the typed
                // Parent supplies the colours.
                base.Parent = parent;
                Parent = parent;
                IsSelected = false;
            }

            /*!
             @name  OnMouseEnter
             @brief sets IsMouseOver to true
             @param e : EventArgs see base           
             */
            protected override void OnMouseEnter(System.EventArgs e)
            {
                IsMouseOver = true;
                base.OnMouseEnter(e);
            }

            /*!
             @name  OnMouseLeave
             @brief sets IsMouseover to false
             @param e: EventArgs see base
             */
            protected override void OnMouseLeave(System.EventArgs e)
            {
                IsMouseOver = false;
                base.OnMouseLeave(e);
            }

            /*!
             @name  OnPaint
             @brief  Draw a linear gradient background the color depends on IsMouseOver and ISSelected
                     the colorse can be set in the Properties of the parent. Than draws a hightlighing line.
                     if a image is given it is drawn and if not enabled drawn in grayscale.
                     Afterwards the text is displayed
             @param pe: PaintEventArgs see base 
             */
            protected override void OnPaint(PaintEventArgs pe)
            {
                Rectangle b = ClientRectangle;
                Pen greyPen = new Pen(Color.DarkGray);
                Brush aBrush;

                // Normal, hover and selected all draw light at the top and dark at the bottom.
                // Only hover over the selected button reverses this.
                if (IsMouseOver)
                {
                    if (IsSelected)
                    {
                        aBrush =
                            new LinearGradientBrush(
                                b,
                                Parent.GradientButtonSelectedDark,
                                Parent.GradientButtonSelectedLight,
                                LinearGradientMode.Vertical);
                    }
                    else
                    {
                        aBrush =
                            new LinearGradientBrush(
                                b,
                                Parent.GradientButtonHoverLight,
                                Parent.GradientButtonHoverDark,
                                LinearGradientMode.Vertical);
                    }
                }
                else
                {
                    if (IsSelected)
                    {
                        aBrush =
                            new LinearGradientBrush(
                                b,
                                Parent.GradientButtonSelectedLight,
                                Parent.GradientButtonSelectedDark,
                                LinearGradientMode.Vertical);
                    }
                    else
                    {
                        aBrush =
                            new LinearGradientBrush(
                                b,
                                Parent.GradientButtonNormalLight,
                                Parent.GradientButtonNormalDark,
                                LinearGradientMode.Vertical);
                    }
                }
                pe.Graphics.FillRectangle(aBrush, b);

                // Draw a hihglitgjt line at the bottom of the control
                pe.Graphics.DrawLine(greyPen, new Point(0, Height - 1), new Point(Width, Height - 1));

                if (Image != null)
                {
                    Image image = Image;
                    // A disabled button draws a grayscale copy. The copy is disposed at once, and
                    // the grey result after drawing.
                    if (!Enabled)
                        using (var copy = new Bitmap(Image))
                            image = MakeGrayscale(copy);
                    // Centres the icon on x = Padding.Left + 18 and vertically. For example, a 32
                    // px icon with padding 5 on a 40 px button is drawn at (7, 4).
                    pe.Graphics.DrawImage(image, (Padding.Left + 18) - (Image.Width / 2), (Height / 2) - (Image.Height / 2), Image.Width, Image.Height);
                    if (image != Image)
                        image.Dispose();
                }

                // Draw module button text
                int left = Padding.Left + 36 + 5;
                // For example, a 40 px button with an 8.25 pt font gives y = 20 - 4 - 3 = 13.
                PointF aPoint = new PointF(left, (Height / 2 - (int)Font.Size / 2 - 3));
                Pen fontPen = new Pen(ForeColor);
                Brush fontBrush = fontPen.Brush;
                pe.Graphics.DrawString(Text, Font, fontBrush, aPoint);
                fontBrush.Dispose();
                fontPen.Dispose();
                greyPen.Dispose();
                aBrush.Dispose();
            }
            /*!
             @name  OnClick
             @brief deselects all buttons and selects this one. Than start executing the module
             @param e: EventsArgs see base
             */
            protected override void OnClick(System.EventArgs e)
            {
                // Others are cleared first so at most one button is selected. Click handlers run
                // afterwards.
                Parent.UnselectButtons();
                SelectButton();
                base.OnClick(e);
            }

            /*!
             @name  SelectButton
             @brief  sets IsSelected to true and redraw the button   
             */
            public void SelectButton()
            {
                // IsSelected takes whatever ChangeModule returns, so a refused switch leaves the
                // button unselected.
                IsSelected = MainModuleController.Instance.ChangeModule(ModuleId);
                Invalidate();
            }

            /*!
             @name  UnselectButton
             @brief  sets IsSelected to false and redraw the button   
             */
            public void UnselectButton()
            {
                // Only the visual state changes; the controller is not called.
                IsSelected = false;
                Invalidate();
            }

            /// <summary>
            /// Returns a new bitmap of the same size that the caller must dispose.
            /// </summary>
            public static Bitmap MakeGrayscale(Bitmap original)
            {
                //create a blank bitmap the same size as original
                var newBitmap = new Bitmap(original.Width, original.Height);

                //get a graphics object from the new image
                var g = Graphics.FromImage(newBitmap);
                // Each output channel is 0.3 R + 0.59 G + 0.11 B, and alpha is kept. For example,
                // pure red (255, 0, 0) becomes grey 77.
                ColorMatrix matrix = new ColorMatrix(
                    new float[][]{
                    new float[]{0.3f, .3f, .3f, 0, 0},
                    new float[]{.59f, .59f, .59f, 0, 0},
                    new float[]{.11f, .11f, .11f, 0, 0},
                    new float[]{0, 0, 0, 1, 0},
                    new float[]{0, 0, 0, 0, 1}
                    });


                //create some image attributes
                ImageAttributes attributes = new ImageAttributes();
                     
                //set the color matrix attribute
                attributes.SetColorMatrix(matrix); 

                //draw the original image on the new image
                //using the grayscale color matrix
                try
                {
                    // Uses the whole source in pixels, mapped one to one onto the new bitmap.
                    g.DrawImage(original, new Rectangle(0, 0, original.Width, original.Height), 
                        0, 0, original.Width, original.Height,GraphicsUnit.Pixel, attributes);
                }
                finally
                {
                    //dispose the Graphics object and the image attributes
                    g.Dispose();
                    attributes.Dispose();
                }


                return newBitmap;
            }
        }
    }
}
