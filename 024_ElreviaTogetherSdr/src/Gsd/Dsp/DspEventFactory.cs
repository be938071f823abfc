using System;
using System.Collections.Generic;
using System.Text;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.Sdr.Utils;

namespace Elrevia.Together.Sdr.Gsd.Dsp
{
   /// <summary>
   /// A factory which creates and registers <code>DspEvent</code>s in the Design Sequence Diagram hierarchy.
   /// </summary>
   /// <seealso cref="GSDConstants.EVENT_KIND_OPERATION_MESSAGE"/>
   /// <seealso cref="GSDConstants.EVENT_KIND_OPERATION_ACCESSORY"/>
   /// <seealso cref="GSDConstants.EVENT_KIND_BLOCK_IF"/> 
   /// <seealso cref="GSDConstants.EVENT_KIND_BLOCK_ELSE"/> 
   /// <seealso cref="GSDConstants.EVENT_KIND_ITERATION_WHILE"/> 
   /// <seealso cref="GSDConstants.EVENT_KIND_ITERATION_DO"/> 
   /// <seealso cref="GSDConstants.EVENT_KIND_ITERATION_FOR"/> 
   /// <seealso cref="GSDConstants.EVENT_KIND_ITERATION_FOREACH"/>
   internal class DspEventFactory
   {
      /// <summary>
      /// Creates a <code>DspMessage</code> for the given call.
      /// </summary>
      /// <param name="parentEvent">the dsp parent of the new <code>DspMessage</code>.</param>
      /// <param name="accessor">the accessor.</param>
      /// <param name="paramMessages">parameter messages if any.</param>
      /// <param name="classContext"></param>
      /// <returns>the created instance of <code>DspMessage</code>.</returns>
      internal static DspMessage CreateMessageForAccessor(DspEvent parentEvent, SciAccessor accessor,
                                                          IList<DspMessage> paramMessages, ClassContext classContext)
      {
         // A fresh context per message, parented to the class context, so parameter names bound
         // below never leak into the caller's local variables.
         var operationContext = new RoutineContext(classContext);
         string paramsStr = null;
         // Parameters are only filled for an accessor that is a reference to a method; any other
         // accessor leaves Parameters null.
         if (accessor is SciReference)
         {
            // The as-cast yields null when the referenced element is not a method;
            // GetParameterList then receives null.
            SciMethod method = ((SciReference)accessor).ReferencedElement as SciMethod;
            IList<SciParameter> paramsList = SciUtil.GetParameterList(method);
            paramsStr = fillContextWithParameterVariables(paramsList, paramMessages, operationContext);
         }

         // The context is filled before the message is built, so the message starts with its
         // parameter variables already in place.
         DspMessage eventMessage = new DspAccessorMessage(parentEvent, accessor, operationContext);
         eventMessage.Parameters = paramsStr;

         // A null parent gives a detached message that the caller must register or drop itself.
         if (parentEvent != null)
         {
            parentEvent.addChildEvent(eventMessage);
         }
         return eventMessage;
      }

      /// <summary>
      /// Creates a <code>DspMessage</code> for a the given call.
      /// </summary>
      /// <param name="parentEvent">the dsp parent of the new <code>DspMessage</code>.</param>
      /// <param name="method">the method to generate
      /// the message for.</param>
      /// <param name="paramMessages">parameter messages if any.</param>
      /// <param name="classContext"></param>
      /// <returns>the created instance of <code>DspMessage</code>.</returns>
      internal static DspMessage CreateMessageForMethod(DspEvent parentEvent, SciFunction method,
                                                        IList<DspMessage> paramMessages, ClassContext classContext)
      {
         // Stays null when method is null, so a message for an unresolved method has null
         // Parameters rather than an empty string.
         string paramsStr = null;
         var operationContext = new RoutineContext(classContext);
         if (method != null)
         {
            IList<SciParameter> paramsList = SciUtil.GetParameterList(method);
            paramsStr = fillContextWithParameterVariables(paramsList, paramMessages, operationContext);
         }

         DspMessage operationMessage = new DspOperationMessage(parentEvent, method, operationContext);
         operationMessage.Parameters = paramsStr;

         if (parentEvent != null)
         {
            parentEvent.addChildEvent(operationMessage);
         }
         return operationMessage;
      }

      /// <summary>
      /// Collects the parameters and formats them on the prototipe: <code>arg1; arg2</code>
      /// </summary>
      /// <param name="paramsList">the parameters of the event to be serialized.</param>
      /// <param name="paramMessages">parameter messages (tmp vars) if any.</param>
      /// <param name="operationContext">the context receiving the parameter variables</param>
      /// <returns>a string representing the event's parameters</returns>
      private static string fillContextWithParameterVariables(IList<SciParameter> paramsList, 
                                                              IList<DspMessage> paramMessages,
                                                              DspEventContext operationContext)
      {
         // paramsList must not be null; a parameterless routine yields an empty string, which
         // differs from the null left by callers that skip this step.
         int paramsCount = paramsList.Count;
         
         if (paramsCount == 0)
         {
            return string.Empty;
         }
         var sb = new StringBuilder();
         string sep = "";
         for (int i = 0; i < paramsCount; ++i)
         {
            var param = paramsList[i];
            // Arguments are matched to parameters by position; missing or surplus argument
            // messages are tolerated, and a missing one falls back to the parameter's own
            // declaration text.
            DspMessage arg = paramMessages == null || paramMessages.Count <= i ? null : paramMessages[i];
            string declText = null;
            ClassContext variable = null;
            if (arg != null)
            {
               // A call argument that produced a temporary variable supplies both the variable and
               // its name, so the diagram shows the caller's value.
               variable = arg.ReturnVariable;
               declText = arg.VariableName;
            }
            else
            {
               declText = param.DeclarationText; 
            }
            // Without a variable from an argument, a fresh variable context is built from the
            // parameter's declared class so later calls inside the routine can resolve it.
            if (variable == null)
            {
               var cls = param.ExtractVariableClass();
               if (cls != null)
               {
                  variable = ClassContextFactory.Instance.CreateVariableContext(cls, false);
                  // For primitive types the shown name becomes the argument text or declaration
                  // text instead of the class-derived name.
                  if (param.Type.IsPrimitiveType())
                  {
                     variable.PresentableName = declText;
                  }
               }
            }

            // The separator is empty before the first item and "; " afterwards, so two parameters
            // render as "a; b" with no trailing separator.
            sb.Append(sep);
            if (variable != null)
            {
               // A ref parameter bound to a real argument is linked back to the caller's variable
               // in the caller's context, so updates through the parameter can be traced to it.
               var isRef = param.SciProperties[SciProperty.Ref];
               RefVariableContext refVal = null;
               if (isRef && arg != null)
               {
                  refVal = new RefVariableContext(arg.Context, arg.VariableName);
               }
               // The parameter name is bound in the routine context; a later parameter with the
               // same name replaces the earlier binding.
               operationContext.putLocalVariable(param.Name, variable, refVal);
               sb.Append(variable.PresentableName);
            }
            else
            {
               sb.Append(declText);
            }
            sep = "; ";
         }
         return sb.ToString();
      }

      /// <summary>
      /// Extracts the impicit prefix from the method call if any.
      /// </summary>
      /// <param name="func">the <code>SciFunctionAccess</code> to extract the impicit prefix from.</param>
      /// <returns>the String representing the impicit prefix if any or <code>null</code> otherwise</returns>
      private static string getMessageImprefix(SciMemberAccessExpression func)
      {
         // Returns null, not an empty string, when there is no package scope, so callers can test
         // for presence.
         string imprefix = null;
         if (func != null)
         {
            SciReference sciReference = func.MemberExpression as SciReference;
            if (sciReference != null)
            {
               SciElement sciElement = sciReference.ReferencedElement;
               if (sciElement != null)
               {
                  SciElement containingScope = sciElement.ContainingScope as SciElement;
                  if (containingScope != null && SciElementKind.MemberPackage == containingScope.Kind)
                  {
                     // Only a package scope gives a prefix, with a trailing dot, e.g. package
                     // "util" gives "util.".
                     imprefix = containingScope.Name + '.';
                  }
               }
            }
         }

         return imprefix;
      }

      /// <summary>
      /// Creates a <code>DspIf</code> and registers it with the parent <code>DspEvent</code>.
      /// </summary>
      /// <param name="parentEvent">the parent <code>DspEvent</code> of the new <code>DspIf</code>.</param>
      /// <param name="sciStatement">the <code>SciIfStatement</code> of the new <code>DspIf</code>.</param>
      /// <returns>the created instance of <code>DspIf</code>.</returns>
      internal static DspIfBlock createIfEvent(DspEvent parentEvent, SciIfStatement sciStatement)
      {
         // parentEvent must not be null here, unlike the message factories, since it is
         // dereferenced at once.
         DspIfBlock eventChild = new DspIfBlock(parentEvent, sciStatement);
         parentEvent.addChildEvent(eventChild);
         return eventChild;
      }

      /// <summary>
      /// Creates a <code>DspElse</code> and registers it with the parent <code>DspEvent</code>.
      /// </summary>
      /// <param name="parentEvent">the parent <code>DspEvent</code> of the new <code>DspElse</code>.</param>
      /// <param name="eleseStatement">the <code>SciStatement</code> of the new <code>DspElse</code>.</param>
      /// <returns>the created instance of <code>DspElse</code>.</returns>
      internal static DspElseBlock createElseEvent(DspEvent parentEvent, SciStatement eleseStatement)
      {
         DspElseBlock eventChild = new DspElseBlock(parentEvent, eleseStatement);
         parentEvent.addChildEvent(eventChild);
         return eventChild;
      }

      /// <summary>
      /// Each block factory below builds the event and registers it with a non-null parent in one
      /// step.
      /// </summary>
      internal static DspTryBlock createTryBlock(DspEvent parentEvent, SciTryStatement sciTryStatement)
      {
         DspTryBlock tryBlock = new DspTryBlock(parentEvent, sciTryStatement);
         parentEvent.addChildEvent(tryBlock);
         return tryBlock;
      }

      internal static DspCatchBlock createCatchBlock(DspEvent parentEvent, SciCatchBlockStatement sciCatchBlockStatement)
      {
         DspCatchBlock catchBlock = new DspCatchBlock(parentEvent, sciCatchBlockStatement);
         parentEvent.addChildEvent(catchBlock);
         return catchBlock;
      }

      /// <summary>
      /// The finally event takes the whole try statement and takes its finally part from it when
      /// asked.
      /// </summary>
      internal static DspFinallyBlock createFinallyBlock(DspEvent parentEvent, SciTryStatement sciFinallyStatement)
      {
         DspFinallyBlock catchBlock = new DspFinallyBlock(parentEvent, sciFinallyStatement);
         parentEvent.addChildEvent(catchBlock);
         return catchBlock;
      }

      internal static DspSwitchBlock createSwitchBlock(DspEvent parentEvent, SciSwitchStatement sciSwitchStatement)
      {
         DspSwitchBlock switchBlock = new DspSwitchBlock(parentEvent, sciSwitchStatement);
         parentEvent.addChildEvent(switchBlock);
         return switchBlock;
      }

      internal static DspCaseBlock createCaseBlock(DspEvent parentEvent, SciCaseStatement sciCaseStatement)
      {
         DspCaseBlock caseBlock = new DspCaseBlock(parentEvent, sciCaseStatement);
         parentEvent.addChildEvent(caseBlock);
         return caseBlock;
      }

      internal static DspDefault createDefault(DspEvent parentEvent, SciStatement sciStatement)
      {
         DspDefault def = new DspDefault(parentEvent, sciStatement);
         parentEvent.addChildEvent(def);
         return def;
      }

      /// <summary>
      /// Creates a <code>DspFor</code> and registers it with the parent <code>DspEvent</code>.
      /// </summary>
      /// <param name="parentEvent">the parent <code>DspEvent</code> of the new <code>DspFor</code>.</param>
      /// <param name="bodyStatement">the body of the iteration.</param>
      /// <param name="sciStatement">the <code>SciLoopStatement</code> of the new iteration.</param>
      /// <returns>the created instance of <code>DspFor</code>.</returns>
      internal static DspFor createForEvent(DspEvent parentEvent, SciStatement bodyStatement, SciLoopStatement sciStatement)
      {
         DspFor eventChild = new DspFor(parentEvent, bodyStatement, sciStatement);
         parentEvent.addChildEvent(eventChild);
         return eventChild;
      }

      /// <summary>
      /// Creates a <code>DspWhile</code> and registers it with the parent <code>DspEvent</code>.
      /// </summary>
      /// <param name="parentEvent">the parent <code>DspEvent</code> of the new <code>DspWhile</code>.</param>
      /// <param name="bodyStatement">the body of the iteration.</param>
      /// <param name="sciStatement">the <code>SciLoopStatement</code> of the new iteration.</param>
      /// <returns>the created instance of <code>DspWhile</code>.</returns>
      internal static DspWhile createWhileEvent(DspEvent parentEvent, SciStatement bodyStatement, SciLoopStatement sciStatement)
      {
         DspWhile eventChild = new DspWhile(parentEvent, bodyStatement, sciStatement);
         parentEvent.addChildEvent(eventChild);
         return eventChild;
      }

      /// <summary>
      /// Creates a <code>DspDo</code> and registers it with the parent <code>DspEvent</code>.
      /// </summary>
      /// <param name="parentEvent">the parent <code>DspEvent</code> of the new <code>DspDo</code>.</param>
      /// <param name="bodyStatement">the body of the iteration.</param>
      /// <param name="sciStatement">the <code>SciLoopStatement</code> of the new iteration.</param>
      /// <returns>the created instance of <code>DspDo</code>.</returns>
      internal static DspDo createDoEvent(DspEvent parentEvent, SciStatement bodyStatement, SciLoopStatement sciStatement)
      {
         DspDo eventChild = new DspDo(parentEvent, bodyStatement, sciStatement);
         parentEvent.addChildEvent(eventChild);
         return eventChild;
      }

      /// <summary>
      /// Creates a <code>DspForeach</code> and registers it with the parent <code>DspEvent</code>.
      /// </summary>
      /// <param name="parentEvent">the parent <code>DspEvent</code> of the new <code>DspForeach</code>.</param>
      /// <returns>the created instance of <code>DspForeach</code>.</returns>
      internal static DspForeach createForeachEvent(DspEvent parentEvent, SciForeachStatement sciStatement)
      {
         DspForeach eventChild = new DspForeach(parentEvent, sciStatement);
         parentEvent.addChildEvent(eventChild);
         return eventChild;
      }

      /// <summary>
      /// a map used for holding the operation context used to fix the collision 
      /// between the arguments of the operation and local variables of the operation context
      /// </summary>
      private class RoutineContext : DspEventContext
      {
         internal RoutineContext(ClassContext parentContext)
            : base(parentContext)
         {
         }
      }
   }
}
