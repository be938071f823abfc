/*
 * Abstract base for shape styles. It exposes typed drawing properties, each read through
 * getStyleProperty and written through setStyleProperty and keyed by ShapeStyleProperties names.
 * Color getters scale alpha by an opacity property. Font caches a pooled Font that is rebuilt when
 * myFontChanged is set. Subclasses supply storage and lookup, raise StyleChanged through
 * fireStyleChanged, and override the state and owner hooks, which do nothing here.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;

using Elrevia.Together.DrawingSurface.Util;

namespace Elrevia.Together.DrawingSurface
{
    /// <summary>
    /// Description of ShapeStyle.
    /// </summary>
    public abstract class ShapeStyle
    {
        public abstract object getInitialStyleProperty(String prop);

        /// <summary>
        /// The typed getters cast the result directly, so for value-type properties the
        /// implementation must return a boxed value of that type or the cast throws.
        /// </summary>
        internal abstract object getStyleProperty(String prop);

        /// <summary>
        /// The font setters call IsChanged after this, so it must not itself change the value that
        /// IsChanged compares against.
        /// </summary>
        protected abstract void setStyleProperty(String propName, Object propValue);
                
        private StyleChangedHandler onStyleChanged;
        
        public event StyleChangedHandler StyleChanged
        {
            add
            {
                // Lock-free update: it combines the handler with the delegate last seen and stores
                // it only if the field still holds that delegate, otherwise it retries with the
                // newer value.
                StyleChangedHandler current = this.onStyleChanged;
                StyleChangedHandler expected;
                do
                {
                    expected = current;
                    StyleChangedHandler updated = (StyleChangedHandler) System.Delegate.Combine(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<StyleChangedHandler>(ref this.onStyleChanged, updated, expected);
                }
                while (current != expected);
            }
            remove
            {
                // Same retry loop as add, using Delegate.Remove.
                StyleChangedHandler current = this.onStyleChanged;
                StyleChangedHandler expected;
                do
                {
                    expected = current;
                    StyleChangedHandler updated = (StyleChangedHandler) System.Delegate.Remove(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<StyleChangedHandler>(ref this.onStyleChanged, updated, expected);
                }
                while (current != expected);
            }
        }

        /// <summary>
        /// Cached font; myFontChanged starts true so the first Font read builds it.
        /// </summary>
        protected Font myFont;
        protected bool myFontChanged = true;
        protected virtual void fireStyleChanged()
        {
            // With no subscribers nothing is invoked.
            if (this.onStyleChanged != null)
            {
                this.onStyleChanged();
            }
        }

        /// <summary>
        /// Этот метод используется при переносе настроек между стилями.
        /// </summary>
        protected Hashtable myCurrentState;
        /// <summary>
        /// The base returns null, so lookups skip the initial layer unless a subclass supplies one.
        /// </summary>
        protected virtual Hashtable getInitialState()
        {
            return null;
        }

        /// <summary>
        /// Метод создает currentState, если его не было до этого момента.
        /// </summary>
        protected virtual Hashtable CurrentState
        {
            get
            {
                if (myCurrentState == null)
                {
                    myCurrentState = new Hashtable(2, 1);
                }
                return myCurrentState;
            }
        }

        /// <summary>
        /// Если для свойства стиля пришло некоторое значение, этот метод определяет
        /// изменилось ли стиль с учетом этого значения или нет. В случае изменения
        /// устанавливаем myFontChanged = true, чтобы при следующем запросе шрифта
        /// стиля создался новый fontInstance
        /// </summary>
        /// <param name="propName">Name of style property</param>
        /// <param name="propValue">Value of style property</param>
        /// <returns>True if style changed after setting of the new property, False if style is the same</returns>
        protected virtual bool IsChanged(String propName, Object propValue)
        {
            // Compares with the committed current state, not with pending values. A missing or
            // null current value counts as changed, so setting a property never set before always
            // reports a change.
            Object currentValue = null;
            if (myCurrentState != null)
            {
                currentValue = CurrentState[propName];
            }
            return (currentValue == null || !(currentValue.Equals(propValue)));
        }

        public virtual Color BackgroundColor
        {
            get
            {
                // Alpha of the stored color is scaled by BackOpacity; see getColorWithOpacity.
                return this.getColorWithOpacity((Color) this.getStyleProperty(ShapeStyleProperties.BackColor), this.BackOpacity);
            }
            set => this.setStyleProperty(ShapeStyleProperties.BackColor, value);
        }

        public virtual Color ForegroundColor
        {
            get
            {
                return this.getColorWithOpacity((Color) this.getStyleProperty(ShapeStyleProperties.ForeColor), this.ForeOpacity);
            }
            set => this.setStyleProperty(ShapeStyleProperties.ForeColor, value);
        }

        public virtual Color GradientColor1
        {
            get
            {
                // Both gradient colors use BackOpacity, not a separate opacity.
                return this.getColorWithOpacity((Color) this.getStyleProperty(ShapeStyleProperties.GradientColor1), this.BackOpacity);
            }
            set => this.setStyleProperty(ShapeStyleProperties.GradientColor1, value);
        }

        public virtual Color GradientColor2
        {
            get
            {
                return this.getColorWithOpacity((Color) this.getStyleProperty(ShapeStyleProperties.GradientColor2), this.BackOpacity);
            }
            set => this.setStyleProperty(ShapeStyleProperties.GradientColor2, value);
        }

        public virtual bool GradientOn
        {
            get => (bool) this.getStyleProperty(ShapeStyleProperties.GradientOn);
            set => this.setStyleProperty(ShapeStyleProperties.GradientOn, value);
        }

        public virtual System.Drawing.Drawing2D.LinearGradientMode GradientMode
        {
            get => (System.Drawing.Drawing2D.LinearGradientMode) this.getStyleProperty(ShapeStyleProperties.GradientMode);
            set => this.setStyleProperty(ShapeStyleProperties.GradientMode, value);
        }

        public virtual bool GradientForward
        {
            get => (bool) this.getStyleProperty(ShapeStyleProperties.GradientForward);
            set => this.setStyleProperty(ShapeStyleProperties.GradientForward, value);
        }

        public virtual Font Font
        {
            get {
                // The pool is asked again only after a font property changed; otherwise the same
                // instance is returned.
                if (this.myFontChanged || this.myFont == null) {
                    this.myFont = DrawingObjectPool.Instance.getFont(this.FontName, this.FontSizePX, this.FontStyle);
                    this.myFontChanged = false;
                }
                return this.myFont;
            }
        }

        public virtual String FontName
        {
            get {
                return this.getStyleProperty(ShapeStyleProperties.FontName) as String;
            }
            set {
                this.setStyleProperty(ShapeStyleProperties.FontName, value);
                if (this.IsChanged(ShapeStyleProperties.FontName, value)) {
                    this.myFontChanged = true;
                }
            }
        }

        public virtual float FontSizePX
        {
            get {
                // The effective pixel size is base plus diff, for example 10 + 2 = 12. The setter
                // writes only the base, so assigning 12 while the diff is 2 reads back as 14.
                float baseSize = (float) this.getStyleProperty(ShapeStyleProperties.FontSize);
                float sizeDiff = (float) this.getStyleProperty(ShapeStyleProperties.FontSizeDiff);
                return baseSize + sizeDiff;
            }

            // The change flag is set only when IsChanged sees a new value; FontSizeDiffPX sets it
            // the same way.
            set {
                this.setStyleProperty(ShapeStyleProperties.FontSize, value);
                if (this.IsChanged(ShapeStyleProperties.FontSize, value)) {
                    this.myFontChanged = true;
                }
            }
        }

        public virtual FontStyle FontStyle
        {
            get {
                // Each true flag is ORed in, so Bold and Italic both true give Bold | Italic.
                FontStyle systemFontStyle = FontStyle.Regular;
                if (this.FontStyleBold) {
                    systemFontStyle = systemFontStyle | FontStyle.Bold;
                }
                if (this.FontStyleItalic) {
                    systemFontStyle = systemFontStyle | FontStyle.Italic;
                }
                if (this.FontStyleUnderline) {
                    systemFontStyle = systemFontStyle | FontStyle.Underline;
                }
                if (this.FontStyleStrikeout) {
                    systemFontStyle = systemFontStyle | FontStyle.Strikeout;
                }
                return systemFontStyle;
            }
        }

        public virtual bool FontStyleBold
        {
            get {
                return (bool) this.getStyleProperty(ShapeStyleProperties.FontStyleBold);
            }

            set {
                // false is written as null rather than false, so a committed false falls through
                // to lower layers instead of overriding them.
                this.setStyleProperty(ShapeStyleProperties.FontStyleBold, (value == true) ? (object) true : (object) null);
                if (this.IsChanged(ShapeStyleProperties.FontStyleBold, value)) {
                    this.myFontChanged = true;
                }
            }
        }

        public virtual bool FontStyleItalic
        {
            get {
                return (bool) this.getStyleProperty(ShapeStyleProperties.FontStyleItalic);
            }

            set {
                this.setStyleProperty(ShapeStyleProperties.FontStyleItalic, (value == true) ? (object) true : (object) null);
                if (this.IsChanged(ShapeStyleProperties.FontStyleItalic, value)) {
                    this.myFontChanged = true;
                }
            }
        }

        public virtual bool FontStyleStrikeout
        {
            get {
                return (bool) this.getStyleProperty(ShapeStyleProperties.FontStyleStrikeout);
            }

            set {
                this.setStyleProperty(ShapeStyleProperties.FontStyleStrikeout, (value == true) ? (object) true : (object) null);
                if (this.IsChanged(ShapeStyleProperties.FontStyleStrikeout, value)) {
                    this.myFontChanged = true;
                }
            }
        }

        public virtual bool FontStyleUnderline
        {
            get {
                return (bool) this.getStyleProperty(ShapeStyleProperties.FontStyleUnderline);
            }

            set {
                this.setStyleProperty(ShapeStyleProperties.FontStyleUnderline, (value == true) ? (object) true : (object) null);
                if (this.IsChanged(ShapeStyleProperties.FontStyleUnderline, value)) {
                    this.myFontChanged = true;
                }
            }
        }

        public virtual bool NeedDrawBorder
        {
            get => (bool) this.getStyleProperty(ShapeStyleProperties.DrawBorder);
            set => this.setStyleProperty(ShapeStyleProperties.DrawBorder, value);
        }

        public virtual float LineWidth
        {
            get => (float) this.getStyleProperty(ShapeStyleProperties.LineWidth);
            set => this.setStyleProperty(ShapeStyleProperties.LineWidth, value);
        }

        public virtual bool NeedDropShadow
        {
            get => (bool) this.getStyleProperty(ShapeStyleProperties.DrawShadow);
            set => this.setStyleProperty(ShapeStyleProperties.DrawShadow, value);
        }

        public virtual bool CanDropShadow
        {
            get => (bool) this.getStyleProperty(ShapeStyleProperties.CanDropShadow);
            set => this.setStyleProperty(ShapeStyleProperties.CanDropShadow, value);
        }


        public virtual int ShadowDistance
        {
            get => (int) this.getStyleProperty(ShapeStyleProperties.ShadowWidth);
            set => this.setStyleProperty(ShapeStyleProperties.ShadowWidth, value);
        }

        public virtual Color ShadowColor
        {
            get
            {
                // Shadow color takes its alpha scaling from BackOpacity.
                return this.getColorWithOpacity((Color) this.getStyleProperty(ShapeStyleProperties.ShadowColor), this.BackOpacity);
            }
            set => this.setStyleProperty(ShapeStyleProperties.ShadowColor, value);
        }

        public virtual Color ShadowColor2
        {
            get
            {
                // Same stored shadow color at half the back opacity; this property has no setter.
                return this.getColorWithOpacity((Color) this.getStyleProperty(ShapeStyleProperties.ShadowColor), this.BackOpacity / 2);
            }
        }

        public virtual float BackOpacity
        {
            get
            {
                return (float) this.getStyleProperty(ShapeStyleProperties.BackOpacity);
            }
            set
            {
                float opacity = value;
                // Clamped to [0, 1]: 1.5 becomes 1 and -0.2 becomes 0.
                if (opacity > 1)
                {
                    opacity = 1;
                }
                if (opacity < 0)
                {
                    opacity = 0;
                }
                this.setStyleProperty(ShapeStyleProperties.BackOpacity, opacity);
            }
        }

        public virtual float ForeOpacity
        {
            get
            {
                return (float) this.getStyleProperty(ShapeStyleProperties.ForeOpacity);
            }
            set
            {
                // Same clamp as BackOpacity.
                float opacity = value;
                if (opacity > 1)
                {
                    opacity = 1;
                }
                if (opacity < 0)
                {
                    opacity = 0;
                }
                this.setStyleProperty(ShapeStyleProperties.ForeOpacity, opacity);
            }
        }

        public virtual DashStyle LineStyle
        {
            get => (DashStyle) this.getStyleProperty(ShapeStyleProperties.LineStyle);
            set => this.setStyleProperty(ShapeStyleProperties.LineStyle, value);
        }

        public virtual float[] LinePattern
        {
            get => (float[]) this.getStyleProperty(ShapeStyleProperties.LinePattern);
            set => this.setStyleProperty(ShapeStyleProperties.LinePattern, value);
        }

        public virtual float FontSizeDiffPX
        {
            get => (float) this.getStyleProperty(ShapeStyleProperties.FontSizeDiff);
            set {
                this.setStyleProperty(ShapeStyleProperties.FontSizeDiff, value);
                // Changing the diff also changes FontSizePX, so the cached font must be rebuilt.
                if (this.IsChanged(ShapeStyleProperties.FontSizeDiff, value)) {
                    this.myFontChanged = true;
                }
            }
        }

        protected Color getColorWithOpacity(Color initial, float opacity)
        {
            // Only alpha changes and RGB is kept. Alpha 255 with opacity 0.5 gives (int)127.5 =
            // 127.
            return System.Drawing.Color.FromArgb((int) (initial.A * opacity), initial);
        }
        
        public virtual void fixState(String stateName)
        {
            // The null upper-state list makes DynamicShapeStyle append the state at the top of its
            // list.
            fixState(stateName, null);
        }

        /// <summary>
        /// Does nothing here; DynamicShapeStyle commits pending values under stateName.
        /// </summary>
        public virtual void fixState(String stateName, params String[] upperStates)
        {
        }

        /// <summary>
        /// Does nothing here; DynamicShapeStyle removes the state and restores the values below it.
        /// </summary>
        public virtual void cancelState(String stateName)
        {
        }
        
        public virtual void setOwnerStyle(ShapeStyle style, bool subscribe) {
        }
        
        protected virtual bool IsEndToEndProperty(String propName) {
            // Only key membership is tested; the values stored in the table are not read here.
            return myEndToEndProperties.Contains(propName);
        }
        private static Hashtable myEndToEndProperties;

        static ShapeStyle() {
            // Eleven keys are registered: the font name, size, size diff and four style flags,
            // fore and back color, line width and shadow.
            myEndToEndProperties = new Hashtable();
            myEndToEndProperties[ShapeStyleProperties.FontName] = null;
            myEndToEndProperties[ShapeStyleProperties.FontSize] = null;
            myEndToEndProperties[ShapeStyleProperties.FontStyleBold] = null;
            myEndToEndProperties[ShapeStyleProperties.FontStyleItalic] = null;
            myEndToEndProperties[ShapeStyleProperties.FontStyleStrikeout] = null;
            myEndToEndProperties[ShapeStyleProperties.FontStyleUnderline] = null;
            myEndToEndProperties[ShapeStyleProperties.FontSizeDiff] = null;
            myEndToEndProperties[ShapeStyleProperties.ForeColor] = null;
            myEndToEndProperties[ShapeStyleProperties.BackColor] = null;
            myEndToEndProperties[ShapeStyleProperties.LineWidth] = 1f;
            myEndToEndProperties[ShapeStyleProperties.DrawShadow] = false;
        }

        private bool myChangeLocked = false;

        /// <summary>
        /// DynamicShapeStyle.fixState sets this true while committing a state and clears it in a
        /// finally block.
        /// </summary>
        protected bool ChangedLocked
        {
            get => this.myChangeLocked;
            set => this.myChangeLocked = value;
        }
    }
}
