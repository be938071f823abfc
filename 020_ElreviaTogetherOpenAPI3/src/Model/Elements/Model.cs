using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils.Batch;

namespace Elrevia.Together.OpenAPI3.Model.Elements
{
	/// <summary>The root entity of the model: finds elements, makes templates and reports changes.</summary>
	public interface Model : Entity
	{
		Element findElement(int nId);

		Element findElement(string uin);

		Element findElement(UniqueName uniqueName);

		Element findElement(string fqn, params Element[] scopes);

		Entity findEntity(UniqueName uniqueName);

		ReferenceCollection findReferenceCollection(UniqueName uniqueName);

		Reference findReference(ReferenceUniqueName uniqueName);

		Entity createEntityTemplate();

		Entity createEntityTemplate(Entity original);

		Reference createReferenceTemplate();

		Reference createReferenceTemplate(Reference original);

		MetaInfo getMetaInfo(String metaclass, String language);

		MetaInfo getMetaInfo(Entity entity);

		MetaInfo getFirstMetaInfo(String registrationClass);

		MetaInfo[] MetaInfos { get; }

		ModelDelta getModelDelta();

		void updateElement(Element element);

		void updateEntity(Entity entity);

		ModelTransactionHelper getTransactionHelper();

		bool ClearContent();

		IModelClipboard getModelClipboard();

		ICopyHelper getCopyHelper();

		IModelResourceOptimizer getOptimizer();

		Entity[] GetIncomingLinks(Entity destination);

		void synchronizeExternalChanges();

		ICollection GetCachedReferenceCollections();
	}
}
