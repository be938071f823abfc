/*
 * Lets a model EntityEnumeration be used as IEnumerable<Entity> in foreach, with the adapter
 * serving as its own enumerator. MoveNext pulls the next entity through hasMoreElements and next,
 * and Current returns the last one pulled.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Elrevia.Together.DesignPatterns.InternalAPI.Utils
{
    public class EntityEnumerationAdapter : IEnumerable<Elrevia.Together.OpenAPI3.Model.Elements.Entity>, IEnumerator<Elrevia.Together.OpenAPI3.Model.Elements.Entity>
    {
        protected bool _bEnumeratorGotten;
        protected Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration _enum;
        protected Elrevia.Together.OpenAPI3.Model.Elements.Entity _current;

        public EntityEnumerationAdapter(Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration enumer)
        {
            _enum = enumer;
        }

        #region IEnumerable<Elrevia.Together.OpenAPI3.Model.Elements.Entity> Members

        public IEnumerator<Elrevia.Together.OpenAPI3.Model.Elements.Entity> GetEnumerator()
        {
            // Because the instance is its own enumerator, it can be enumerated only once. A second
            // GetEnumerator call through either interface throws rather than sharing the position.
            if (_bEnumeratorGotten)
                throw new InvalidOperationException("The enumerator has already been gotten from this instance. Helas, cannot spawn a new one as this instance IS also an enumerator.");
            _bEnumeratorGotten = true;
            return this;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            if (_bEnumeratorGotten)
                throw new InvalidOperationException("The enumerator has already been gotten from this instance. Helas, cannot spawn a new one as this instance IS also an enumerator.");
            _bEnumeratorGotten = true;
            return this;
        }

        #endregion

        #region IEnumerator<Elrevia.Together.OpenAPI3.Model.Elements.Entity> Members

        public Elrevia.Together.OpenAPI3.Model.Elements.Entity Current
        {
            get
            {
                // Throws before the first MoveNext and after MoveNext has returned false, since
                // both leave _current null.
                if (_current == null)
                    throw new InvalidOperationException();
                return _current;
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // foreach calls Dispose when the loop ends, which drops the wrapped enumeration, so
            // the adapter cannot be moved or reset afterwards.
            _enum = null;
        }

        #endregion

        #region IEnumerator Members

        object System.Collections.IEnumerator.Current
        {
            get { return ((IEnumerator<Elrevia.Together.OpenAPI3.Model.Elements.Entity>)this).Current; }
        }

        public bool MoveNext()
        {
            if (_enum.hasMoreElements())
            {
                _current = _enum.next();
                return true;
            }
            else
            {
                _current = null;
                return false;
            }
        }

        public void Reset()
        {
            // Rewinds the wrapped enumeration but leaves _current at the last entity until the
            // next MoveNext.
            _enum.Reset();
        }

        #endregion
    }
}
