/*
 * Provides SQLite storage for one entity type through sqlite-net's SQLiteAsyncConnection, creating
 * the entity's table during construction. Filtered reads and deletes first try to have sqlite-net
 * turn the LINQ expression into SQL; if that throws, they load every row and apply the compiled
 * expression in memory. Batch writes open their own transaction only when the connection has none,
 * and otherwise write item by item inside the caller's transaction. The transaction methods work
 * on the synchronous connection returned by GetConnection. Errors in the data and transaction
 * methods are logged and turned into false, null or default results instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using PribeRix.Core;
using PribeRix.Core.Entities;
using PribeRix.DataAccess.DataAccessor;
using PribeRix.DataAccess.SQLite.Connection;
using PribeRix.Core.Log;
using SQLite;

namespace PribeRix.DataAccess.SQLite
{
	/// <summary>
	/// Holds one async connection for its lifetime, and every method below shares it, including the
	/// transaction state of its underlying connection.
	/// </summary>
	public class SynotroSimpleDataAccessorSQLite<TEntity, TEntityIdType> 
		: SynotroTransactionalSimpleDataAccessorBase<TEntity, TEntityIdType>
		where TEntity : class, ISynotroEntity<TEntityIdType>, new()
	{

		protected SQLiteAsyncConnection _dbAsyncConnection;
		


		public  SynotroSimpleDataAccessorSQLite(ISynotroLogger logger, ISQLiteDbFileLocator sqLiteDbFileLocator = null, ISQLiteCipherKeySetter sqLiteCipherKeySetter = null)
			:base(logger)
		{
			// A caller-supplied locator is used as given; otherwise the database defaults to a
			// file named "db.db3".
			if (sqLiteDbFileLocator != null)
			{
				Init(sqLiteDbFileLocator, sqLiteCipherKeySetter);
			}
			else
			{
				Init(new SQLiteDbFileLocator("db.db3", null), sqLiteCipherKeySetter);
			}

		}

		private void Init(
			ISQLiteDbFileLocator dbFileLocator, ISQLiteCipherKeySetter sqLiteCipherKeySetter)
		{
			// A key setter passed to the constructor takes precedence over one from the container.
			if (sqLiteCipherKeySetter == null)
			{
				// Resolves a key setter only when Synotro.IoC is non-null and reports it can
				// resolve one; with no container, CanResolve's null result falls back to false and
				// the setter stays null.
				sqLiteCipherKeySetter = Synotro.IoC?.CanResolve<ISQLiteCipherKeySetter>() ?? false ? Synotro.IoC.Resolve<ISQLiteCipherKeySetter>() : null;
			}

			// The wrapper is built from the locator and optional key setter, but only the async
			// connection it hands out is kept.
			var sqLiteConnection = new SynotroSQLiteConnection(dbFileLocator, sqLiteCipherKeySetter);
			// The table-creation call below blocks the constructor with Wait, so the table exists
			// before any method runs, and a failure there escapes the constructor wrapped in an
			// AggregateException rather than being logged.
			_dbAsyncConnection = sqLiteConnection.GetAsyncConnection();
			// create the table if not exists
			_dbAsyncConnection.CreateTableAsync<TEntity>().Wait();
		}

	    public async override Task<bool> DropAsync(bool recreate = false)
	    {
	        try
	        {

	            var resultInt = 0;
	            // With recreate set, the rows are deleted but the table is kept; otherwise the
	            // table is dropped entirely.
	            if (recreate)
	            {
	               // The table name is built from the CLR type name of TEntity.
	               resultInt = await _dbAsyncConnection.ExecuteAsync("DELETE FROM " + typeof(TEntity).Name);
	            }
	            else
	            {
	                resultInt = await _dbAsyncConnection.DropTableAsync<TEntity>();
	            }

	            // ExecuteAsync reports the number of rows deleted, so clearing a table that is
	            // already empty returns false even though no error occurred.
	            return (resultInt > 0);
	        }
	        catch (Exception err)
	        {
	            this._logger.Error($"SQLiteDataAccessor.DropAsync Error: {err.Message}", err);
	        }

	        return false;
	    }



        public override async Task<IEnumerable<TEntity>> GetItemsAsync(Expression<Func<TEntity, bool>> filter=null)
		{
			// Stays null only if an exception escapes to the outer catch, which is what makes null
			// distinguishable from an empty result.
			List<TEntity> items = null;
			try
			{
				if (filter == null)
				{
					items = await this._dbAsyncConnection.Table<TEntity>().ToListAsync();
				}
				else
				{
					// Expressions sqlite-net cannot translate to SQL throw here, which switches to
					// the in-memory path below.
					try
					{
						// try to use native filters from the store
						items = await _dbAsyncConnection.Table<TEntity>().Where(filter).ToListAsync();
					}
					catch (Exception e)
					{
						// fallback use LINQ filter to enumerable results
						_logger.Warning($"Could use the filter directly with SQLiteEngine : {filter}{e}", "GetItemsAsync");
						items = await this._dbAsyncConnection.Table<TEntity>().ToListAsync();
						// The compiled expression's Invoke method serves as the Predicate for
						// FindAll, so every row in the table is loaded and tested locally.
						items = items.FindAll(filter.Compile().Invoke);
					}
				}

				// An empty result is only logged; the empty list is still returned, not null.
				if ( items==null || items.Count <= 0)
				{
					this._logger.Warning($"Couldn't find any items matchin the filter expression : {filter}", "GetItemsAsync");
				}
			}
		    catch (Exception err)
		    {
		        this._logger.Error($"SQLiteDataAccessor.GetItemsAsync Error: {err.Message}", err, "GetItemsAsync");
		    }

	        return items;
		}
		public async override Task<TEntity> GetItemAsync(TEntityIdType id)
		{
			try
			{


				// Any failure during the key lookup is caught below and produces default(TEntity).
				var item = await this._dbAsyncConnection.GetAsync<TEntity>(id);
				if (item == null)
				{
					this._logger.Warning($"Couldn't find item with id : {id}", "GetItemAsync");
				}

				return item;
			}
			catch (Exception err)
			{
				this._logger.Error($"SQLiteDataAccessor.GetItemAsync Error: {err.Message}", err, "GetItemAsync");
			}

			return default(TEntity);
		}

		public override async Task<TEntity> GetItemAsync(Expression<Func<TEntity, bool>> filter)
		{
		    TEntity item = null;
			try
			{
				// A null filter is rejected with a warning instead of matching an arbitrary row.
				if (filter == null)
				{
					this._logger.Warning("Filter is null, can't find any matching item", "GetItemAsync");
					return default(TEntity);
				}

				// FindAsync gives the first row matching the translated filter, or null when none
				// match.
				try
				{
					// try to use native filters from the store
					item = await _dbAsyncConnection.FindAsync<TEntity>(filter);
				}
				catch (Exception e)
				{
					// fallback use LINQ filter to enumerable results
					_logger.Warning($"Could not use the filter directly with SQLiteEngine : {filter}{e}", "GetItemAsync");

					try
					{
						var items = await this._dbAsyncConnection.Table<TEntity>().ToListAsync();
						// Any failure in this fallback is logged and yields null.
						item = items.FirstOrDefault(filter.Compile().Invoke);
					}
					catch (Exception err)
					{
						this._logger.Error($"SQLiteDataAccessor.GetItemAsync Error: {err.Message}", err, "GetItemAsync");
						item = null;
					}
				}

				// Both "no match" and a failed fallback end here as null, and the caller cannot
				// tell them apart.
				if (item == null)
				{
					this._logger.Warning("Could not find any matching item", "GetItemAsync");
				}

				return item;

			}
			catch (Exception err)
			{
				this._logger.Error($"SQLiteDataAccessor.GetItemAsync Error: {err.Message}", err, "GetItemAsync");
			}

			return default(TEntity);

		}

		public async override Task<bool> UpdateItemAsync(TEntity item)
		{
			try
			{
				// UpdateAsync matches by primary key and reports rows changed, so an item whose
				// key is not stored yields 0 and false.
				var resultInt = await this._dbAsyncConnection.UpdateAsync(item);
				return resultInt > 0;
			}
			catch (Exception err)
			{
				this._logger.Error($"SQLiteDataAccessor.UpdateItemAsync Error: {err.Message}", err, "UpdateItemAsync");
			}

			return false;
		}


		public override async Task<bool> UpdateItemsAsync(IEnumerable<TEntity> items)
		{

			try
			{
				// The second argument asks sqlite-net for its own transaction only when none is
				// open, so inside a caller's transaction the updates join it.
				var resultInt = await this._dbAsyncConnection.UpdateAllAsync(items,!_dbAsyncConnection.GetConnection().IsInTransaction);
				// Success means every item updated: for 3 items where only 2 keys exist, resultInt
				// is 2 and the result is false.
				return (resultInt == items.Count());
			}
			catch (Exception err)
			{
				this._logger.Error($"SQLiteDataAccessor.UpdateItemsAsync Error: {err.Message}", err, "UpdateItemsAsync");
			}

			return false;

		}

		public override async Task<bool> InsertItemAsync(TEntity item)
		{
			try
			{
				var resultInt = await this._dbAsyncConnection.InsertAsync(item);
				// Insert reports the number of rows added; a constraint violation throws and is
				// logged as false.
				return (resultInt > 0);
			}
			catch (Exception err)
			{
				this._logger.Error($"SQLiteDataAccessor.InsertItemAsync Error: {err.Message}", err, "InsertItemAsync");
			}

			return false;

		}
		public override async Task<bool> InsertOrReplaceItemAsync(TEntity item)
		{
			try
			{
				// InsertOrReplace replaces an existing row with the same primary key instead of
				// failing.
				var resultInt = await this._dbAsyncConnection.InsertOrReplaceAsync(item);
				return (resultInt > 0);
			}
			catch (Exception err)
			{
				this._logger.Error($"SQLiteDataAccessor.InsertOrReplaceItemAsync Error: {err.Message}", err, "InsertOrReplaceItemAsync");
			}

			return false;

		}

		public override async Task<bool> InsertOrReplaceItemsAsync(IEnumerable<TEntity> items)
		{
			try
			{
				int resultInt = 0;

				//turn on transaction if not so as to save all in one transaction
				if (!_dbAsyncConnection.GetConnection().IsInTransaction)
				{
					// The callback receives the synchronous connection inside the new transaction,
					// and resultInt is captured and summed from it; an exception thrown inside
					// rolls back every insert from this call.
					await _dbAsyncConnection.RunInTransactionAsync((tran) =>
					{
						foreach (var item in items)
						{
							resultInt += tran.InsertOrReplace(item);
						}
					});
				}
				else
				{

					foreach (var item in items)
					{

						// Already in a transaction, items are written one by one so they commit or
						// roll back with the caller's transaction.
						resultInt += await _dbAsyncConnection.InsertOrReplaceAsync(item);

					}
				}

				// Returns true only when each item reported a written row; for example 4 items
				// with one reporting 0 gives 3 against 4 and false.
				return (resultInt == items?.Count());
			}
			catch (Exception err)
			{
				this._logger.Error($"SQLiteDataAccessor.InsertOrReplaceItemsAsync Error: {err.Message}", err, "InsertOrReplaceItemsAsync");
			}

			return false;


		}

		public override async Task<bool> InsertItemsAsync(IEnumerable<TEntity> items)
		{
			try
			{
				var resultInt = await this._dbAsyncConnection.InsertAllAsync(items, !_dbAsyncConnection.GetConnection().IsInTransaction);
				return (resultInt == items?.Count());
			}
			catch (Exception err)
			{
				this._logger.Error($"SQLiteDataAccessor.InsertItemsAsync Error: {err.Message}", err, "InsertItemsAsync");
			}

			return false;

		}

		public override async Task<bool> DeleteItemAsync(TEntity item)
		{
			try
			{
				var resultInt = await this._dbAsyncConnection.DeleteAsync(item);
				return (resultInt > 0);
			}
			catch (Exception err)
			{
				this._logger.Error($"SQLiteDataAccessor.DeleteItemAsync Error: {err.Message}", err, "DeleteItemAsync");
			}

			return false;
		}

		public override async Task<bool> DeleteItemsAsync(IEnumerable<TEntity> items)
		{
			try
			{
				var resultInt = 0;

				// Same transaction rule as InsertOrReplaceItemsAsync: a private transaction only
				// when none is open.
				if (!_dbAsyncConnection.GetConnection().IsInTransaction)
				{
					await _dbAsyncConnection.RunInTransactionAsync((tran) =>
					{
						foreach (var item in items)
						{
							// Delete removes by the item's primary key and returns 0 for an item
							// no longer stored.
							resultInt += tran.Delete(item);
						}
					});
				}
				else
				{
					foreach (var item in items)
					{
						resultInt += await _dbAsyncConnection.DeleteAsync(item);
					}
				}

				// An empty collection gives 0 == 0 and returns true.
				return (resultInt == items?.Count());
			}
			catch (Exception err)
			{
				this._logger.Error($"SQLiteDataAccessor.DeleteItemsAsync Error: {err.Message}", err, "DeleteItemsAsync");
			}

			return false;
		}
		public override async Task<bool> DeleteItemsAsync(Expression<Func<TEntity, bool>> filter)
		{
		    try
		    {
                if (filter == null)
                {
                    this._logger.Warning("Filter is null, no matching item", "DeleteItemsAsync");
                    return false;
                }

                var resultInt = 0;

                List<TEntity> items = null;
                try
                {
                    // Matching rows are selected first and then deleted one by one by primary key,
                    // rather than with a single filtered DELETE statement.
                    items = await this._dbAsyncConnection.Table<TEntity>().Where(filter).ToListAsync();
                }
                catch (Exception e)
                {
                    this._logger.Warning($"Couldn't apply filter to SQLite Engine.{e}", "DeleteItemsAsync");

                    items = await this._dbAsyncConnection.Table<TEntity>().ToListAsync();
                    // Fallback loads the whole table and filters it in memory, as in
                    // GetItemsAsync.
                    items = items?.FindAll(filter.Compile().Invoke);
                }

                //Delete in a transaction if not already in one
                if (!_dbAsyncConnection.GetConnection().IsInTransaction)
                {
                    // Matches are deleted in a private transaction only when none is open;
                    // otherwise each delete joins the caller's transaction.
                    await _dbAsyncConnection.RunInTransactionAsync((tran) =>
                    {
                        foreach (var item in items)
                        {
                            resultInt += tran.Delete(item);
                        }

                    });
                }
                else
                {
                    foreach (var item in items)
                    {
                        resultInt += await _dbAsyncConnection.DeleteAsync(item);
                    }
                }

                // A filter matching no rows yields 0 == 0, so it reports success.
                return (resultInt == items?.Count());
            }
			catch (Exception err)
			{
				this._logger.Error($"SQLiteDataAccessor.DeleteItemsAsync Error: {err.Message}", err, "DeleteItemsAsync");
			}

			return false;
		}

		public override async Task<(bool success, string transactionSavePoint)> BeginTransactionAsync()
        {
	        (bool, string ) result = (false, string.Empty);
	        try
            {
				// Refuses to start while a transaction is already open, returning false with an
				// empty savepoint name.
				if (this._dbAsyncConnection.GetConnection().IsInTransaction)
				{
					result.Item1 = false;
					return result;
				}
				// On a connection with no open transaction, SaveTransactionPoint begins a
				// transaction and returns the name of its first savepoint. That name can be passed
				// to RollBackTransactionAsync.
				result.Item2 = this._dbAsyncConnection.GetConnection().SaveTransactionPoint();
				result.Item1 = true;
				return result;
			}
			catch (Exception err)
			{
				this._logger.Error($"SynotroDataAccessSQLite.BeginTransactionAsync Error: {err.Message}", err, "BeginTransactionAsync");
				result.Item1 = false;
				return result;
			}
        }

		public override async Task<(bool success, string transactionSavePoint)> SaveTransactionPointAsync()
        {
	        (bool, string ) result = (false, string.Empty);
	        try
	        {
		        // Opens a transaction when none is open; inside one, adds a savepoint to it.
		        result.Item2 =  this._dbAsyncConnection.GetConnection().SaveTransactionPoint();
		        // Unlike BeginTransactionAsync, this succeeds whether or not a transaction is
		        // already open.
		        result.Item1 = true;
		        return result;
		    }
	        catch (Exception err)
	        {
		        this._logger.Error($"SynotroDataAccessSQLite.BeginTransactionAsync Error: {err.Message}", err, "SaveTransactionPointAsync");
		        result.Item1 = false;
		        return result;
	        }

        }

		public override async Task<bool> CommitTransactionAsync()
		{
			try
			{
				// Committing with no open transaction is reported as false rather than treated as
				// success.
				if (this._dbAsyncConnection.GetConnection().IsInTransaction)
				{
					 // Commit ends the whole transaction, including any savepoints taken inside
					 // it.
					 this._dbAsyncConnection.GetConnection().Commit();
				}
				else
				{
					return false;
				}
			}
			catch (Exception err)
			{
				this._logger.Error($"SynotroDataAccessSQLite.BeginTransactionAsync Error: {err.Message}", err, "CommitTransactionAsync");
				return false;
			}

			return true;
		}

		public override async Task<bool> RollBackTransactionAsync(string transactionSavePoint=null)
		{
			try
			{
				if (this._dbAsyncConnection.GetConnection().IsInTransaction)
				{
					// A null, empty or whitespace name counts as no savepoint and triggers a full
					// rollback.
					if (!string.IsNullOrWhiteSpace(transactionSavePoint))
					{
						// RollbackTo undoes only the work after the named savepoint and leaves the
						// transaction open for a later commit.
						this._dbAsyncConnection.GetConnection().RollbackTo(transactionSavePoint);
					}
					else
					{
						// A full rollback discards every change since the transaction began and
						// closes it.
						this._dbAsyncConnection.GetConnection().Rollback();
					}
				}
				else
				{
					return false;
				}
			}
			catch (Exception err)
			{
				this._logger.Error($"SynotroDataAccessSQLite.BeginTransactionAsync Error: {err.Message}", err, "RollBackTransactionAsync");
				return false;
			}

			return true;
		}


    }

}
