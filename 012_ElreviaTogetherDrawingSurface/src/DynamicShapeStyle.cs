/*
 * Layers named style states over a shape style. Property writes collect in a pending table until
 * fixState commits them under a state name into an ordered list. fixState then copies each
 * non-null value into the current state, unless a state placed after it in the list already sets
 * that key. cancelState removes a state and, for each key it set that is still current, restores
 * the value from the last remaining state that sets it, or drops the key. Reads fall back from the
 * current state to the initial state, then to the owner style for end-to-end properties, then to
 * defaults.
 */
using System;
using System.Collections;

namespace Elrevia.Together.DrawingSurface
{
    public class DynamicShapeStyle : ShapeStyle
    {
        /// <summary>
        /// State name to Hashtable of property values. It is set back to null when _cancelState
        /// empties it, and the StyleStates getter creates it again when needed.
        /// </summary>
        private Hashtable myStates;
        /// <summary>
        /// State names in precedence order: a state at a higher index overrides lower ones for any
        /// key both set.
        /// </summary>
        private ArrayList myStateList;
        /// <summary>
        /// Values written by setStyleProperty that are not yet committed. fixState and cancelState
        /// both clear it.
        /// </summary>
        private Hashtable myNextState;
        /// <summary>
        /// Style consulted for end-to-end properties that neither the current nor the initial state
        /// sets.
        /// </summary>
        private ShapeStyle ownerStyle;

        public DynamicShapeStyle()
        {
        }

        internal override object getStyleProperty(String prop)
        {
            object value = null;

            // A stored null counts as unset, so a property mapped to null falls through to the
            // next layer. FontStyleBold=false is stored that way, so its value comes from the
            // lower layers.
            if (myCurrentState == null || ((value = myCurrentState[prop]) == null)) {
                Hashtable initialState = getInitialState();
                if (initialState == null || ((value = initialState[prop]) == null)) {
                    if (ownerStyle != null && IsEndToEndProperty(prop)) {
                        value = ownerStyle.getStyleProperty(prop);
                    } else
                    {
                        value = DefaultStyle.getDefaultProperty(prop);
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Same lookup as getStyleProperty but skips the current state, so committed states do not
        /// affect the result.
        /// </summary>
        public override object getInitialStyleProperty(String prop)
        {
            object value = null;
            Hashtable initialState = getInitialState();
            if (initialState == null || ((value = initialState[prop]) == null))
            {
                if (ownerStyle != null && IsEndToEndProperty(prop))
                {
                    value = ownerStyle.getInitialStyleProperty(prop);
                } else
                {
                    value = DefaultStyle.getDefaultProperty(prop);
                }
            }

            return value;
        }

        /// <summary>
        /// Добавление в myNextState значения propValue, соответствующего
        /// свойству стиля propName.
        /// </summary>
        /// <param name="propName">Name of style property</param>
        /// <param name="propValue">Value of style property</param>
        protected override void setStyleProperty(String propName, Object propValue)
        {
            // Reads do not see this value until fixState commits it.
            NextState[propName] = propValue;
        }
        
        /// <summary>
        /// Добавляет текущее состояние стиля в состав стилей
        /// и применяет изменения стиля в соответствии с типом состояния.
        /// </summary>
        /// <param name="stateName">specifies the new state's token.<br>
        /// stateName shouldn't be null</param>
        public override void fixState(String stateName, params String[] upperStates)
        {
            // With no name or no pending values nothing is committed and no event fires.
            if (stateName == null || myNextState == null || myNextState.Count == 0) {
                return;
            }

            bool firedStyleChanged = false;
            this.ChangedLocked = true;
            try {
                // Re-fixing an existing name first cancels the old entry and reverts its values,
                // so the Add below does not throw on a duplicate key.
                if (StyleStates.Contains(stateName)) {
                    _cancelState(stateName);
                }
                StyleStates.Add(stateName, myNextState);
                
                //depth для stateName
                int start = -1;
                // start becomes the lowest list index among the named upper states, so the new
                // state is inserted just below all of them.
                if (upperStates != null) {
                    for (int i = 0; i < upperStates.Length; i++) {
                        int up = StyleStateList.IndexOf(upperStates[i]);
                        // The -1 returned for an unknown name is skipped, so only listed upper
                        // names can set start.
                        if (up >= 0 && (start == -1 || up < start)) {
                            start = up;
                        }
                    }
                }
                // With no known upper state the name is appended, and start becomes its own index;
                // the override scan below then has nothing to check and every value applies.
                if (start >= 0 && start < StyleStateList.Count) {
                    StyleStateList.Insert(start, stateName);
                } else {
                    start = StyleStateList.Add(stateName);
                }

                bool foundUpper = false;
                // проход по всем новым состояниям
                foreach (DictionaryEntry entry in myNextState) {
                    String key = (String) entry.Key;
                    Object value = entry.Value;
                    if (value != null) {
                        // Only entries after the new state can override it. Example: list [A, B]
                        // and fixState("C", "B") gives [A, C, B] with start 1, so a key that B
                        // sets keeps B's value in the current state.
                        for (int i = StyleStateList.Count - 1; i > start; i--) {
                            String cur = (String) StyleStateList[i];
                            Hashtable curState = StyleStates[cur] as Hashtable;
                            object curStyleValue = curState[key];
                            if (curStyleValue != null) {
                                foundUpper = true;
                                break;
                            }
                        }
                        // если закрывающего состояния нет - применить значение из нового состояния
                        if (!foundUpper) {
                            CurrentState[key] = value;

                            firedStyleChanged = true;
                        }
                        // сброс флага
                        foundUpper = false;
                    }
                }
            } finally {
                // Runs even if committing throws, so pending values never leak into the next state
                // and the lock is released.
                myNextState = null;
                this.ChangedLocked = false;
            }

            // Fired once, after the lock is released, and only if some current value was written.
            if (firedStyleChanged) {
                this.fireStyleChanged();
            }
        }

        public override void cancelState(String stateName)
        {
            myNextState = null;
            // Pending uncommitted values are dropped as well as the named state.
            _cancelState(stateName);
        }

        private void _cancelState(String stateName)
        {
            if (myStates == null) {
                return;
            }
            Hashtable values = StyleStates[stateName] as Hashtable;
            // An unknown name leaves everything unchanged.
            if (values == null) {
                return;
            }
            bool cancelDepth = false;

            int index = StyleStateList.IndexOf(stateName);
            StyleStateList.RemoveAt(index);
            bool foundOther = false;
            if (myCurrentState != null) {
                foreach (DictionaryEntry entry in values) {
                    object key = entry.Key;
                    object value = entry.Value;
                    if (value != null)
                    {
                        //если это значение
                        object current = CurrentState[key];
                        // Only keys whose current value still equals this state's value are
                        // reverted; a key held by another state's value is left alone.
                        if (value.Equals(current))
                        {
                            foundOther = false;
                            // Scans from the top of the list, so the highest remaining state that
                            // sets the key supplies the new value.
                            for (int i = StyleStateList.Count - 1; i >= 0; i--)
                            {
                                String cur = (String) StyleStateList[i];
                                Hashtable curState = StyleStates[cur] as Hashtable;
                                object curStyleValue = curState[key];
                                if (curStyleValue != null)
                                {
                                    CurrentState[key] = curStyleValue;
                                    cancelDepth = true;
                                    foundOther = true;
                                    break;
                                }
                            }
                            if (!foundOther)
                            {
                                // Removing the key lets reads fall back to the initial state, the
                                // owner or the defaults.
                                CurrentState.Remove(key);
                                cancelDepth = true;
                            }
                        }
                    }
                }
            }
            StyleStates.Remove(stateName);

            if (cancelDepth)
            {
                fireStyleChanged();
            }

            // When the last state is gone the table is released; the StyleStates getter creates a
            // new one on next use.
            if (myStates.Count == 0) {
                myStates = null;
            }
        }
        
        /// <summary>
        /// Временный метод для энд-ту-энд шрифтов
        /// </summary>
        /// <param name="style"></param>
        /// <param name="subscribe"></param>
        public override void setOwnerStyle(ShapeStyle style, bool subscribe) {
            // The handler is detached from the previous owner so a replaced owner no longer
            // triggers events here.
            if (ownerStyle != null) {
                ownerStyle.StyleChanged -= new StyleChangedHandler(ownerStyleChanged); 
            }
            ownerStyle = style;
            // Without subscribe the owner is still used for lookups, but its changes do not
            // invalidate this style's font.
            if (subscribe) {
                ownerStyle.StyleChanged += new StyleChangedHandler(ownerStyleChanged);
                ownerStyleChanged();
            }
        }

        void ownerStyleChanged()
        {
            // Font properties may come from the owner, so the cached font is rebuilt on the next
            // read.
            myFontChanged = true;
            fireStyleChanged();
        }

        private Hashtable StyleStates
        {
            get
            {
                if (myStates == null)
                {
                    // Created lazily with capacity 2 and load factor 1.
                    myStates = new Hashtable(2, 1);
                }
                return myStates;
            }
        }
        private ArrayList StyleStateList
        {
            get
            {
                if (myStateList == null)
                {
                    myStateList = new ArrayList();
                }
                return myStateList;
            }
        }

        private Hashtable NextState
        {
            get
            {
                if (myNextState == null)
                {
                    myNextState = new Hashtable(2, 1);
                }
                return myNextState;
            }
        }
    }
}
