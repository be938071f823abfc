using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Collections;



namespace Elrevia.Together.InternalAPI.Util.XmlUtil {
   /// <summary>
   /// XDocNodes wraps work with XmlNodeList
   /// It`s filter ability get provided
   /// </summary>
   public class XDocNodes {

           private XmlNodeList m_xmlNodeList;
           
           /// <summary>
           /// Index accessible list of wrapped nodes
           /// </summary>
           private ArrayList myArrNodes;

           /// <summary>
           /// Index availbale list, created on first access
           /// </summary>
           private ArrayList InternalList
           {
               get 
               {

                   // The list is filled lazily on first access with every node of the underlying
                   // list, unfiltered.
                   if (myArrNodes == null)
                   {
                       myArrNodes = new ArrayList();
                       Prepare();
                   }

                   return myArrNodes;

               }
           }

              
           public XDocNodes(XmlNodeList xmlNodeList){
               m_xmlNodeList=xmlNodeList;
           }
                    
           /// <summary>
           /// Node count of index accessible list
           /// </summary>                   
           public  int Count{

               get{
                   // Counts the cached, possibly filtered list; this can differ from OnlyCount
                   // once a filter has been applied.
                   return InternalList.Count;
               }

           }
           
           /// <summary>
           /// Node count of the underlying XmlNodeList
           /// </summary>            
           public int OnlyCount{

               get{

                   int nCount=0;

                   // Always walks the underlying node list, so any filter is ignored and the cost
                   // grows with list length.
                   IEnumerator enumer= m_xmlNodeList.GetEnumerator();
                   while(enumer.MoveNext())
                        nCount ++;

                   return nCount;
               }
           }
           
           /// <summary>
           /// Accesses the index avaliable list
           /// </summary>
           /// <param name="nIndex"></param>
           /// <returns></returns>
           /// <summary>
           /// Enumerates the index accessible list (foreach over the wrapped nodes).
           /// </summary>
           public IEnumerator GetEnumerator() {
               return InternalList.GetEnumerator();
           }

           public XDocNode this [int nIndex]{
            get{
              // An index at or past Count throws from the list; the cast yields null only if a
              // non-XDocNode was stored.
              return InternalList[nIndex] as XDocNode;
            }
           }

           /// <summary>
           /// Filters the index accessible list
           /// so that it holds only nodes that are XmlElements
           /// </summary>
           public void SetElementsOnlyFilter()
           {
               
               // Reading InternalList first makes sure myArrNodes exists before the direct adds
               // below; clearing discards the unfiltered contents Prepare just added.
               InternalList.Clear();

               //collect all
               for (int i=0;i<m_xmlNodeList.Count;i++)
               {
                   XmlNode xmlNd =m_xmlNodeList[i];
                   if (xmlNd is XmlElement)
                   {
                       XDocNode xDnd = new XDocNode(xmlNd);
                       myArrNodes.Add(xDnd);
                   }
               }                         
           }

           /// <summary>
           /// Element only type Enumerator
           /// </summary>

           public IEnumerator ElementsOnly{

               get{
                   // The enumerator skips non-elements itself and leaves the indexed list
                   // untouched.
                   return new  MyElementEnumerator(m_xmlNodeList.GetEnumerator());
               }

           }

           /// <summary>
           /// Filters the index accessible list
           /// so that it holds all childrens of given parent
           /// and XmlElements only if needed
           /// </summary>
           /// <param name="objParent"> node wich childrens to get</param>
           /// <param name="blnElementsOnly"> Only elements</param>

           public void SetParentFilter(XDocNode objParent,bool blnElementsOnly)
           
           {

               //clear
               InternalList.Clear();

               //start collect
               IEnumerator enm=m_xmlNodeList.GetEnumerator();
               while(enm.MoveNext())
               {
                  XmlNode objCurrent=(XmlNode) enm.Current;
                  // A node is kept only if its direct parent is the given node, which narrows a
                  // descendant list down to children.
                  if (blnElementsOnly && !(objCurrent is XmlElement))
                      continue;

                  // Parent nodes are compared by reference, so the check needs the exact same DOM
                  // node, not an equal copy.
                  if (objCurrent.ParentNode == objParent.NodeApi)
                  {
                      XDocNode xDnd = new XDocNode(objCurrent);
                      myArrNodes.Add(xDnd); //add
                  }
               }
           }



           /// <summary>
           /// Returns an enumerator over the childrens of given parent
           /// </summary>
           /// <param name="objParent"></param>
           /// <param name="blnElementsOnly"></param>
           /// <returns></returns>

           public IEnumerator GetParentFilteredEnumerator(XDocNode objParent,bool blnElementsOnly){
               return new MyParentEnumerator(m_xmlNodeList.GetEnumerator(),objParent,blnElementsOnly);
           }

           /// <summary>
           /// Called only from InternalList after the list has been created, so myArrNodes is never
           /// null here.
           /// </summary>
           private void Prepare()
           {
               //collect all
               IEnumerator enm=m_xmlNodeList.GetEnumerator();
               while(enm.MoveNext()){
                   XmlNode objCurrent=(XmlNode) enm.Current;
                   XDocNode xDnd = new XDocNode(objCurrent);
                   myArrNodes.Add(xDnd);
               }
           }


        
   
   }

    /// <summary>
    /// Custom made Enumerator for XDocNodes to use with a foreach statement
    /// </summary>
    public class MyElementEnumerator:IEnumerator{

        private IEnumerator myEnum;
        
        public MyElementEnumerator(IEnumerator ienum)
        {
            myEnum=ienum;
        }
      
           public   bool MoveNext(){

               // Advances past non-element nodes; Current is meaningful only after MoveNext has
               // returned true.
               while(myEnum.MoveNext()){

                   XmlElement objCurrent=myEnum.Current as XmlElement;
                   if (objCurrent !=null)
                       return true;
               }

               return false;
        }

           public   object Current{
               get{
                   // Builds a new wrapper on every read, so two reads of Current give different
                   // objects for the same node.
                   return new XDocNode (myEnum.Current as XmlElement);
               }
        }
           
           public   void Reset(){
               myEnum.Reset();
        }
    }

    public class MyParentEnumerator:IEnumerator{


        private IEnumerator myEnum;
        private XDocNode myParent;
        private bool isElementsOnly;
        
        public MyParentEnumerator (IEnumerator ienum,XDocNode objParent,bool blnElementsOnly)
        {
            myEnum=ienum;
            myParent=objParent;
            isElementsOnly=blnElementsOnly;
        }
      
        public bool MoveNext(){

               while(myEnum.MoveNext()){

                   XmlNode objCurrent=myEnum.Current as XmlNode;
                   // With elements only set, non-elements are skipped before the parent check.
                   if (isElementsOnly && !(objCurrent is XmlElement))
                       continue;

                   if (objCurrent.ParentNode==myParent.NodeApi)//Parent check
                        return true;


               }

               return false;
        }

        public object Current{
               get{

                   return new XDocNode (myEnum.Current as XmlNode);
               }
        }
           
        public   void Reset(){
               myEnum.Reset();
        }

    }
}
