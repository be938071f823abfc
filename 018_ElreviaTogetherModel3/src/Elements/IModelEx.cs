/*
 * Declares the internal model interface, which extends the public Model type. It exposes the UIN
 * registry, model registry, launcher, link booster and transaction helper. It also covers
 * attaching and releasing delta providers and beginning, committing or rolling back transactions,
 * with or without notification, plus a transaction-state query.
 */
using Elrevia.Together.Model3.Elements.Transaction;
using Elrevia.Together.Model3.Uniquename;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Model3.Elements
{
	delegate void ModelEndTransactionHandler(bool sendNotification);

	internal enum POPKIND
	{
		CREATE,
		FETCH
	};

	/// <summary>
	/// The internal model api interface
	/// </summary>
	internal interface IModelEx : Elrevia.Together.OpenAPI3.Model.Elements.Model
	{
		IUINRegistry Registry { get; }
		ModelRegistry ModelRegistry { get; }
		PerformerLauncher Launcher { get; }
		void releaseDeltaProviders();
		void attachDeltaProviders();
		bool BeginTransaction();
		bool BeginTransaction(bool sendNotification);
		void CommitTransaction(bool sendNotification);
		void CommitTransaction();
		void RollbackTransaction();
		ModelTransactionState TransactionState { get; }
		bool IsEmpty();

		LinkBooster LinkBooster { get; }
		TransactionHelper TransactionHelper { get; }
	}
}
