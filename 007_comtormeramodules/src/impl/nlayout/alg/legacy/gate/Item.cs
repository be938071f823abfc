/*
 * A fixed-size item holding a width and a height, read through w() and h() and changed through
 * justResize. ToAdjust stores a flag that can only be written.
 */
using System;
namespace com.tormera.modules.impl.nlayout.alg.legacy.gate
{
    public class Item
    {
        public virtual Object MainProperty
        {
            get
            {
                return null;
            }
        }

        private int myH;
        private int myW;
        private bool myToAdject;
        public virtual bool ToAdjust
        {
            set
            {
                myToAdject = value;
            }
        }

        public Item(int w, int h)
        {
            myW = w;
            myH = h;
        }

        public virtual int w()
        {
            return myW;
        }

        public virtual int h()
        {
            return myH;
        }

        /// <summary>
        /// Takes height first and then width, the reverse of the constructor's order.
        /// </summary>
        public virtual void justResize(int h, int w)
        {
            myW = w;
            myH = h;
        }
    }
}
