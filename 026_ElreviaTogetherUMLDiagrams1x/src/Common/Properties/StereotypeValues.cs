/*
 * Lists stereotype values, each 'Stereotype.' followed by a name whose casing and punctuation vary
 * between entries. Examples are 'dataManagement', 'mi-detail', 'IDL' and 'caseworker', so build
 * comparisons from these constants and never from the constant names.
 */
namespace Elrevia.Together.UMLDiagrams1x.Common.Properties
{
	public struct StereotypeValues 
	{
		/// <summary>
		/// The entries are mostly in alphabetical order of constant name up to WORKER, with four
		/// more after it, so search the whole list before adding a name.
		/// </summary>
		public const string ACCESS = "Stereotype.access";
		public const string APPLICATION = "Stereotype.application";
		public const string ABSTRACT_FACTORY = "Stereotype.abstractfactory";
		public const string ACTOR = "Stereotype.actor";
		public const string BECOMES = "Stereotype.becomes";
		public const string BIND = "Stereotype.bind";
		public const string BOUNDARY = "Stereotype.boundary";
		public const string CALL = "Stereotype.call";
		public const string COMPILATION = "Stereotype.compilation";
		public const string CONSTRUCTOR = "Stereotype.constructor";
		public const string CONTAINER = "Stereotype.container";
		public const string CONTROL = "Stereotype.control";
		public const string COMMUNICATE = "Stereotype.communicate";
		/// <summary>
		/// Values keep the camel case shown here, for example 'dataManagement' and
		/// 'humanInteraction'.
		/// </summary>
		public const string DATA_MANAGEMENT = "Stereotype.dataManagement";
		public const string DERIVE = "Stereotype.derive";
		public const string DESCRIPTION = "Stereotype.description";
		public const string DESTRUCTOR = "Stereotype.destructor";
		public const string DOCUMENT = "Stereotype.document";
		public const string ENTITY = "Stereotype.entity";
		public const string ENUMERATION = "Stereotype.enumeration";
		public const string EVENT = "Stereotype.event";
		public const string EXCEPTION = "Stereotype.exception";
		public const string EXECUTABLE = "Stereotype.executable";
		public const string EXTERNAL = "Stereotype.external";
		public const string FACADE = "Stereotype.facade";
		public const string FACTORY = "Stereotype.factory";
		public const string FILE = "Stereotype.file";
		public const string FRAMEWORK = "Stereotype.framework";
		public const string FRIEND = "Stereotype.friend";
		public const string HUMAN_INTERACTION = "Stereotype.humanInteraction";
		/// <summary>
		/// This is the only value that is upper case after the prefix.
		/// </summary>
		public const string IDL = "Stereotype.IDL";
		public const string IMPLEMENTATION_CLASS = "Stereotype.implementationClass";
		public const string IMPORT = "Stereotype.import";
		public const string INCLUDE = "Stereotype.include";
		public const string INFORMATION = "Stereotype.information";
		public const string INSTANCEOF = "Stereotype.instanceOf";
		public const string INSTANTIATE = "Stereotype.instantiate";
		public const string INTERFACE = "Stereotype.interface";
		public const string LIBRARY = "Stereotype.library";
		public const string METACLASS = "Stereotype.metaclass";
		public const string MERGE = "Stereotype.merge";
		/// <summary>
		/// This entry, MOMENT_INTERVAL and PLUG_IN_POINT keep their hyphens: 'mi-detail',
		/// 'moment-interval' and 'plug-in-point'.
		/// </summary>
		public const string MI_DETAIL = "Stereotype.mi-detail";
		public const string MOMENT_INTERVAL = "Stereotype.moment-interval";
		public const string PAGE = "Stereotype.page";
		public const string PARTY = "Stereotype.party";
		public const string PLACE = "Stereotype.place";
		public const string PLUG_IN_POINT = "Stereotype.plug-in-point";
		public const string POWERTYPE = "Stereotype.powertype";
		public const string PROBLEM_DOMAIN = "Stereotype.problemDomain";
		public const string PROCESS = "Stereotype.process";
		public const string PROPERTY = "Stereotype.property";
		public const string QUERY = "Stereotype.query";
		public const string REFINE = "Stereotype.refine";
		public const string ROLE = "Stereotype.role";
		/// <summary>
		/// RUNTIME maps to 'runTime' with a capital T.
		/// </summary>
		public const string RUNTIME = "Stereotype.runTime";
		public const string SEND = "Stereotype.send";
		/// <summary>
		/// The word itself is one of the values: 'Stereotype.stereotype'.
		/// </summary>
		public const string STEREOTYPE = "Stereotype.stereotype";
		public const string STRUCT = "Stereotype.struct";
		public const string SYSTEM = "Stereotype.system";
		public const string SUBSYSTEM = "Stereotype.subsystem";
		public const string SUPPORTS = "Stereotype.supports";
		public const string SYSTEM_INTERCATION = "Stereotype.systemInteraction";
		public const string TABLE = "Stereotype.table";
		public const string TEST_COMPONENT = "Stereotype.testComponent";
		public const string THING = "Stereotype.thing";
		public const string THREAD = "Stereotype.thread";
		public const string TRACE = "Stereotype.trace";
		public const string TYPE = "Stereotype.type";
		public const string UPDATE = "Stereotype.update";
		public const string UNION = "Stereotype.union";
		public const string USE = "Stereotype.use";
		public const string UTILITY = "Stereotype.utility";
		public const string VISITOR = "Stereotype.visitor";
		public const string WORKER = "Stereotype.worker";
		/// <summary>
		/// These two drop the underscore and stay in lower case ('caseworker' and
		/// 'internalworker'), unlike 'humanInteraction'.
		/// </summary>
		public const string CASE_WORKER = "Stereotype.caseworker";
		public const string INTERNAL_WORKER = "Stereotype.internalworker";
		public const string MANAGER = "Stereotype.manager";
		public const string DATABASE = "Stereotype.database";
	}
}
