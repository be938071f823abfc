/*
 * Registers the display resources for the UML 2.0 sequence diagram and each of its element
 * metaclasses under the group it is given. Each metaclass gets a string under the key
 * MetaclassName, and most also get a pair of icons under GreenSmall and TransparentSmall. The
 * diagram entry adds a TransparentLarge icon as well. The mounting link and message argument
 * metaclasses get only a name string. The metaclass strings are the same identifiers
 * DiagramProvider uses to register viewmaps and tools, so renaming one means changing both places.
 */
using System.Reflection;

using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Resources
{
    /// <summary>
    /// All registration happens in the constructor, so the full set of resources is registered as
    /// soon as an instance is created.
    /// </summary>
    internal class ResourceProvider : ResourceExtensionProvider
    {
        /// <summary>
        /// GetExecutingAssembly returns the assembly that contains this constructor, so the base
        /// provider is tied to this diagram module's assembly rather than the base library's.
        /// </summary>
        public ResourceProvider(string group)
            : base(group, Assembly.GetExecutingAssembly())
        {
            //SequenceDiagram20
            addStringResource("MetaclassName", "SequenceDiagram20", "Metaclass.DIAGRAM_SEQUENCE_20");
            // The argument order is key, metaclass, value: here the TransparentLarge key of
            // SequenceDiagram20 maps to the image name sequence_diagram20_32.
            addImageResource("TransparentLarge", "SequenceDiagram20", "sequence_diagram20_32");
            addImageResource("GreenSmall", "SequenceDiagram20", "sequence_diagram20_16");
            // In most entries the transparent small icon's name is the green one's with a tran_
            // prefix, as with sequence_diagram20_16 and tran_sequence_diagram20_16.
            addImageResource("TransparentSmall", "SequenceDiagram20", "tran_sequence_diagram20_16");

            //Interaction
            addStringResource("MetaclassName", "SD20_Interaction", "Metaclass.INTERACTION");
            // SD20_Interaction gets no TransparentLarge icon; only the diagram entry above
            // registers that key.
            addImageResource("GreenSmall", "SD20_Interaction", "interaction");
            addImageResource("TransparentSmall", "SD20_Interaction", "tran_interaction");

            //Lifeline
            addStringResource("MetaclassName", "SD20_Lifeline", "Metaclass.LIFELINE");
            addImageResource("GreenSmall", "SD20_Lifeline", "lifeline");
            addImageResource("TransparentSmall", "SD20_Lifeline", "tran_lifeline");

            //Execution Occurence
            addStringResource("MetaclassName", "SD20_ExecutionSpecification", "Metaclass.EXECUTION_OCCURENCE");
            addImageResource("GreenSmall", "SD20_ExecutionSpecification", "execution_occurence");
            addImageResource("TransparentSmall", "SD20_ExecutionSpecification", "tran_execution_occurence");

            //Combined Fragment
            addStringResource("MetaclassName", "SD20_CombinedFragment", "Metaclass.COMBINED_FRAGMENT");
            addImageResource("GreenSmall", "SD20_CombinedFragment", "combined_fragment");
            addImageResource("TransparentSmall", "SD20_CombinedFragment", "tran_combined_fragment");

            //State Invariant
            addStringResource("MetaclassName", "SD20_StateInvariant", "Metaclass.STATE_INVARIANT");
            addImageResource("GreenSmall", "SD20_StateInvariant", "state_invariant");
            addImageResource("TransparentSmall", "SD20_StateInvariant", "tran_state_invariant");

            //Action Execution Specification
            addStringResource("MetaclassName", "SD20_ActionExecutionSpecification", "Metaclass.ACTION_EXECUTION_SPECIFICATION");
            // This pair breaks the tran_ prefix pattern: the green image name starts with tb_ and
            // the transparent one with tran_, sharing the stem ActionExecutionSpecificat_20.
            addImageResource("GreenSmall", "SD20_ActionExecutionSpecification", "tb_ActionExecutionSpecificat_20");
            addImageResource("TransparentSmall", "SD20_ActionExecutionSpecification", "tran_ActionExecutionSpecificat_20");

            //Message
            addStringResource("MetaclassName", "SD20_Message", "Metaclass.MESSAGE");
            addImageResource("GreenSmall", "SD20_Message", "message");
            addImageResource("TransparentSmall", "SD20_Message", "tran_message");

            //Return
            addStringResource("MetaclassName", "SD20_return", "Metaclass.RETURN");
            // The metaclass is spelled SD20_return in lower case, the same spelling used for its
            // viewmap and in DiagramProvider.
            addImageResource("GreenSmall", "SD20_return", "return");
            addImageResource("TransparentSmall", "SD20_return", "tran_return");

            //Interaction Operand
            addStringResource("MetaclassName", "SD20_InteractionOperand", "Metaclass.INTERACTION_OPERAND");
            addImageResource("GreenSmall", "SD20_InteractionOperand", "interaction_operand");
            addImageResource("TransparentSmall", "SD20_InteractionOperand", "tran_interaction_operand");

            //Int Mounting Region
            addStringResource("MetaclassName", "SD20_Int_MountingRegion", "Metaclass.INT_MOUNTING_REGION");
            addImageResource("GreenSmall", "SD20_Int_MountingRegion", "mounting_region");
            addImageResource("TransparentSmall", "SD20_Int_MountingRegion", "tran_mounting_region");  

            //Int Mounting Link
            addStringResource("MetaclassName", "SD20_Int_MountingLink", "Metaclass.INT_MOUNTING_LINK");

            //Int Invocation Occurence
            addStringResource("MetaclassName", "SD20_Int_InvocationSpecification", "Metaclass.INT_INVOCATION_OCCURENCE");
            addImageResource("GreenSmall", "SD20_Int_InvocationSpecification", "invocation_occurence");
            addImageResource("TransparentSmall", "SD20_Int_InvocationSpecification", "tran_invocation_occurence");

            //Interaction Occurence
            addStringResource("MetaclassName", "SD20_InteractionUse", "Metaclass.INTERACTION_OCCURENCE");
            addImageResource("GreenSmall", "SD20_InteractionUse", "interaction_occurence");
            addImageResource("TransparentSmall", "SD20_InteractionUse", "tran_interaction_occurence");

            //Interaction Operator Holder
            addStringResource("MetaclassName", "SD20_Int_OperatorHolder", "Metaclass.OPERATOR_HOLDER");
            addImageResource("GreenSmall", "SD20_Int_OperatorHolder", "operator_holder");
            addImageResource("TransparentSmall", "SD20_Int_OperatorHolder", "tran_operator_holder");

            //Int Message Argument
            addStringResource("MetaclassName", "SD20_Int_Message_Argument", "Metaclass.INT_MESSAGE_ARGUMENT");

            //Interaction Constraint
            addStringResource("MetaclassName", "SD20_InteractionConstraint", "Metaclass.INTERACTION_CONSTRAINT");
            addImageResource("GreenSmall", "SD20_InteractionConstraint", "interaction_constraint");
            addImageResource("TransparentSmall", "SD20_InteractionConstraint", "tran_interaction_constraint");
        }
    }
}
