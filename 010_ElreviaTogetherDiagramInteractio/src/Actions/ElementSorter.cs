/*
 * Orders operation entities by the same signature text that the choose-operation menu shows as
 * captions, so sorting and captions agree.
 */
using System;
using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;

using Elrevia.Together.DiagramInteraction.Signature;

namespace Elrevia.Together.DiagramInteraction.Actions
{
    /// <summary>
    /// Sorts elements by signature as they appear in choose menu.
    /// </summary>
    internal class ElementSorter : IComparer
    {
        public int Compare(Object op1, Object op2)
        {
            int rs = 0;
            Entity elem1 = op1 as Entity;
            Entity elem2 = op2 as Entity;
            string elem1Signature = null;
            string elem2Signature = null;
            if (elem1 != null)
            {
                elem1Signature = SignatureProcessor.Instance.GetOperationSignature(elem1, true, true);
            }
            if (elem2 != null)
            {
                elem2Signature = SignatureProcessor.Instance.GetOperationSignature(elem2, true, true);
            }
            // Items without a signature, including any non-entity, sort before items with one, and
            // two such items compare equal; for example, comparing null with an operation gives
            // -1. String CompareTo uses the current culture's ordering.
            if (elem1Signature != null && elem2Signature != null)
            {
                rs = elem1Signature.CompareTo(elem2Signature);
            }
            else if (elem1Signature != null && elem2Signature == null)
            {
                rs = 1;
            }
            else if (elem2Signature != null && elem1Signature == null)
            {
                rs = -1;
            }
            else
            {
                rs = 0;
            }
            return rs;
        }
    }
}
