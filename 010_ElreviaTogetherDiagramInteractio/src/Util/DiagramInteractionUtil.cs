/*
 * Provides four non-generic comparers for sorting diagram elements. OrderSorter and RefOrderSorter
 * sort Entity and Reference elements by "@OrderNumber". Between elements with the same order
 * number, they use "@StmtOrderNumber" as a second key, read only for "Conditional Block"
 * metaclasses. ChainSorter sorts entities by "@ChainNumber". SequenceSorter hands message ordering
 * to InteractionModelUtil. All four first treat identical references as equal and place null
 * before non-null.
 */
using System;
using System.Diagnostics;

using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramInteraction.Util
{
    /// <summary>
    /// Element Comparer by comparing the '@OrderNumber' property value of Entity.
    /// </summary>
    public class OrderSorter : System.Collections.IComparer
    {
        public int Compare(Object elem1, Object elem2)
        {
            // Identical references, including two nulls, return 0 before any property is read.
            if(elem1 == elem2)
            {
                return 0;
            }

            // A null element sorts ahead of every non-null element.
            if (elem1 == null)
            {
                return -1;
            }

            if (elem2 == null)
            {
                return 1;
            }

            Entity entity1 = elem1 as Entity;
            Entity entity2 = elem2 as Entity;
            // Property values are converted with Convert.ToInt32, so they must be numeric or
            // convertible text.
            int orderNumber1 = System.Convert.ToInt32(entity1.getPropertyValue("@OrderNumber"));
            int orderNumber2 = System.Convert.ToInt32(entity2.getPropertyValue("@OrderNumber"));
            int number1 = 0;
            int number2 = 0;
            // Only "Conditional Block" elements read a statement order number; any other element
            // keeps 0 as its second key.
            if ("Conditional Block".Equals(entity1.getUniqueName().getMetaclass()))
            {
                number1 = System.Convert.ToInt32(entity1.getPropertyValue("@StmtOrderNumber"));
            }
            if ("Conditional Block".Equals(entity2.getUniqueName().getMetaclass()))
            {
                number2 = System.Convert.ToInt32(entity2.getPropertyValue("@StmtOrderNumber"));
            }
            // Example: both order numbers are 3, and the statement numbers are 2 and 1, so the
            // result is 1 and elem1 sorts after elem2.
            if (orderNumber1 == orderNumber2)
            {
                return number1 > number2 ? 1 : -1; 
            }
            return orderNumber1 > orderNumber2 ? 1 : -1; 
        }
    }
    /// <summary>
    /// Element Comparer by comparing the '@OrderNumber' property value of Reference.
    /// </summary>
    public class RefOrderSorter : System.Collections.IComparer
    {
        public int Compare(Object elem1, Object elem2)
        {
            if (elem1 == elem2)
            {
                return 0;
            }

            if (elem1 == null)
            {
                return -1;
            }

            if (elem2 == null)
            {
                return 1;
            }

            Reference ref1 = elem1 as Reference;
            Reference ref2 = elem2 as Reference;

            object order1Obj = ref1.getObjectPropertyValue("@OrderNumber");
            object order2Obj = ref2.getObjectPropertyValue("@OrderNumber");
            // A missing order property counts as 0; a present value is unboxed directly, so it
            // must be a boxed int.
            int orderNumber1 = (order1Obj != null) ? (int)order1Obj : 0;
            int orderNumber2 = (order2Obj != null) ? (int)order2Obj : 0;

            int number1 = 0;
            int number2 = 0;
            // Mirrors OrderSorter's secondary key, but a missing "@StmtOrderNumber" on a
            // "Conditional Block" reference also falls back to 0.
            if ("Conditional Block".Equals(ref1.getUniqueName().getMetaclass()))
            {
                object numberObj = ref1.getObjectPropertyValue("@StmtOrderNumber");
                number1 = (numberObj != null) ? (int)numberObj : 0;
            }
            if ("Conditional Block".Equals(ref2.getUniqueName().getMetaclass()))
            {
                object numberObj = ref2.getObjectPropertyValue("@StmtOrderNumber");
                number2 = (numberObj != null) ? (int)numberObj : 0;

            }
            if (orderNumber1 == orderNumber2)
            {
                return number1 > number2 ? 1 : -1;
            }
            return orderNumber1 > orderNumber2 ? 1 : -1;
        }
    }

    /// <summary>
    /// Element Comparer by comparing the '@ChainNumber' property value of Entity.
    /// </summary>
    public class ChainSorter : System.Collections.IComparer
    {
        public int Compare(Object elem1, Object elem2)
        {
            if (elem1 == elem2)
            {
                return 0;
            }
                      
            if (elem1 == null)
            {
                return -1;
            }
                      
            if (elem2 == null)
            {
                return 1;
            }
                      
            Entity entity1 = elem1 as Entity;
            Entity entity2 = elem2 as Entity;
            // Chain numbers are the only key here; the larger number sorts later.
            int chainNumber1 = System.Convert.ToInt32(entity1.getPropertyValue("@ChainNumber"));
            int chainNumber2 = System.Convert.ToInt32(entity2.getPropertyValue("@ChainNumber"));
            return chainNumber1 > chainNumber2 ? 1 : -1; 
        }
    }

    /// <summary>
    /// Element Comparer by comparing the sequence number of the Messages.
    /// </summary>
    public class SequenceSorter : System.Collections.IComparer
    {
        public int Compare(Object elem1, Object elem2)
        {
            if (elem1 == elem2)
            {
                return 0;
            }
                      
            if (elem1 == null)
            {
                return -1;
            }
                      
            if (elem2 == null)
            {
                return 1;
            }
            
            Entity entity1 = elem1 as Entity;
            Entity entity2 = elem2 as Entity;
            // Each message's sequence number is taken as an int array, and
            // InteractionModelUtil.CompareSequenceNumbers decides the order, which is returned
            // unchanged.
            int[] nums1 = InteractionModelUtil.GetMessageSequenceNumber(entity1);
            int[] nums2 = InteractionModelUtil.GetMessageSequenceNumber(entity2);
            return InteractionModelUtil.CompareSequenceNumbers(nums1, nums2);
        }
    }
}
