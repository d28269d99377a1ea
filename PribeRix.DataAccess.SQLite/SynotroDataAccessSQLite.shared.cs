using PribeRix.Core.Entities;
using PribeRix.Core.IoC;
using PribeRix.Core.Log;
using PribeRix.DataAccess.DataAccessor;
using PribeRix.Core.Helpers;
using PribeRix.DataAccess.SQLite.Connection;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace PribeRix.DataAccess.SQLite
{
    public class SynotroDataAccessSQLite<TEntity, TEntityDTO, TCommonInterface, TEntityIdType> : SynotroTransactionalDataAccessorBase<TEntity, TEntityDTO, TCommonInterface, TEntityIdType>
        where TEntityDTO : class, ISynotroEntityDto<TEntity, TEntityIdType>, TEntity, TCommonInterface, new()
        where TEntity : ISynotroEntity<TEntityIdType>, TCommonInterface
        where TCommonInterface : ISynotroEntity<TEntityIdType>
    {
        /// <summary>
        /// SQLite is not thread-safe.
        ///  So any access to the database has are queued up using SQLiteAsyncConnection.
        /// </summary>
        protected SQLiteAsyncConnection _dbAsyncConnection;

        public SynotroDataAccessSQLite(ISynotroLogger logger, ISynotroIoCContainer synotroIoCContainer) : base(logger, synotroIoCContainer)
        {

            ///////////////////////////////////////////////////
            /// Resolving ISQLiteDbFileLocator
            ///////////////////////////////////////////////////
            ISQLiteDbFileLocator sqliteDbLocator;
            // Without a registered locator, the database file falls back to "db.db3".
            if (!synotroIoCContainer.CanResolve<ISQLiteDbFileLocator>())
            {
                //Default db.db3
                sqliteDbLocator = new SQLiteDbFileLocator("db.db3", null);
            }
            else
            {
                sqliteDbLocator = synotroIoCContainer.Resolve<ISQLiteDbFileLocator>();
            }

            ///////////////////////////////////////////////////
            /// Resolving ISQLiteCipherKeySetter
            ///////////////////////////////////////////////////
            ISQLiteCipherKeySetter sqliteCipherKeySetter = synotroIoCContainer.CanResolve<ISQLiteCipherKeySetter>() ? synotroIoCContainer.Resolve<ISQLiteCipherKeySetter>() : null;

            //////////////////////////////////
            //Resovling the database
            /////////////////////////////////
            var sqliteConn = new SynotroSQLiteConnection(sqliteDbLocator, sqliteCipherKeySetter);
            _dbAsyncConnection = sqliteConn.GetAsyncConnection();

            var createTableTask = _dbAsyncConnection.CreateTableAsync<TEntityDTO>();
            // Blocking here makes sure the table exists before any other method runs, so later
            // calls never need to create it.
            createTableTask.Wait();
        }

        /// <summary>
        /// Drops the database
        /// </summary>
        /// <param name="recreate">Recreate database after dropping or not</param>
        /// <returns>Returns true on success</returns>
        public async override Task<bool> DropAsync(bool recreate = false)
        {
            var resultInt = await _dbAsyncConnection.DropTableAsync<TEntityDTO>();
            if (recreate)
            {
                //Created empty table
                await _dbAsyncConnection.CreateTableAsync<TEntityDTO>();
            }
            // Reports true only when the drop call returns a positive count. When recreate is set,
            // the table is created again even if that count is 0.
            return (resultInt > 0);
        }

        public async override Task<IEnumerable<TEntity>> GetItemsAsync(Expression<Func<TCommonInterface, bool>> filter = null)
        {
            if (filter == null)
            {
                var entityDTOs = await _dbAsyncConnection.Table<TEntityDTO>().ToListAsync();
                // Lazy projection: ToEntity runs only when the caller enumerates the result.
                return entityDTOs.Select(x => x.ToEntity());
            }
            else
            {
                Expression<Func<TEntityDTO, bool>> filterForDTO;
                try
                {
                    filterForDTO = ExpressionInputTypeChanger.ChangeInputType<TCommonInterface, TEntityDTO, bool>(filter);
                }
                catch (Exception ex)
                {
                    _logger.Error($"Could not translate filter : {filter.ToString()}", ex);
                    // Returns null, not an empty sequence, so callers must check the result before
                    // enumerating it.
                    return null;
                }

                List<TEntityDTO> list;
                try
                {
                    //This may fail, if sqlite doesn't know the class we are adding the filter too, bnut if the filter is simple, this method works.
                    list = await _dbAsyncConnection.Table<TEntityDTO>().Where(filterForDTO).ToListAsync();
                }
                catch (Exception ex)
                {
                    _logger.Warning($"Could use the filter directly with SQLiteEngine : {filter.ToString()}{ex.ToString()}");
                    //This method applies the filter but reads the any items to the memory
                    list = (await _dbAsyncConnection.Table<TEntityDTO>().ToListAsync()).FindAll(filterForDTO.Compile().Invoke);
                }

                if (list != null)
                {
                    return list.Select(x => x.ToEntity());
                }
                else
                {
                    return null;
                }
            }
        }

        public async override Task<TEntity> GetItemAsync(TEntityIdType id)
        {
            // Looks the record up by primary key. FindAsync gives null when no row has this id.
            var entityDTO = await _dbAsyncConnection.FindAsync<TEntityDTO>(id);
            if (entityDTO != null)
            {
                return entityDTO.ToEntity(); ;
            }
            else
            {
                return default;
            }
        }

        public async override Task<TEntity> GetItemAsync(Expression<Func<TCommonInterface, bool>> filter)
        {
            if (filter == null)
            {
                // Without a filter nothing is read, and default is returned.
                return default;
            }
            else
            {
                Expression<Func<TEntityDTO, bool>> filterForDTO;
                try
                {
                    filterForDTO = ExpressionInputTypeChanger.ChangeInputType<TCommonInterface, TEntityDTO, bool>(filter);
                }
                catch (Exception ex)
                {
                    _logger.Error($"Could not translate filter : {filter.ToString()}", ex);
                    return default;
                }

                TEntityDTO entityDTO;
                try
                {
                    //This may fail, if sqlite doesn't know the class we are adding the filter too, bnut if the filter is simple, this method works.
                    entityDTO = await _dbAsyncConnection.GetAsync<TEntityDTO>(filterForDTO);
                }
                catch (Exception ex)
                {
                    _logger.Warning($"Could use the filter directly with SQLiteEngine : {filter.ToString()}{ex.ToString()}");
                    //This method applies the filter but reads the any items to the memory
                    entityDTO = (await _dbAsyncConnection.Table<TEntityDTO>().ToListAsync()).Find(filterForDTO.Compile().Invoke);
                }

                if (entityDTO != null)
                {
                    return entityDTO.ToEntity();
                }
                else
                {
                    return default;
                }
            }
        }

        public async override Task<bool> UpdateItemAsync(TEntity item)
        {
            // The entity is turned into a DTO because SQLite-net maps the DTO type to the table.
            var entyDTO = GetNewDTOFromEntity(item);

            var resultInt = await _dbAsyncConnection.UpdateAsync(entyDTO);
            return (resultInt > 0);
        }

        public async override Task<bool> UpdateItemsAsync(IEnumerable<TEntity> items)
        {
            // This Select is lazy, so the DTOs are built while the update runs. The items are then
            // enumerated a second time by Count() below.
            var entityDTOs = items.Select(GetNewDTOFromEntity);
            // Asks for a wrapping transaction only when none is open, because SQLite-net cannot
            // begin a transaction inside one that is already running. Inside an open transaction
            // the updates become part of it.
            var resultInt = await _dbAsyncConnection.UpdateAllAsync(entityDTOs, !_dbAsyncConnection.GetConnection().IsInTransaction);
            // Success means every item matched a row. For example, 3 items with only 2 rows
            // updated gives false.
            return (resultInt == items.Count());
        }

        public async override Task<bool> InsertItemAsync(TEntity item)
        {
            var entyDTO = GetNewDTOFromEntity(item);

            var resultInt = await _dbAsyncConnection.InsertAsync(entyDTO);
            return (resultInt > 0);
        }

        /// <summary>
        /// Insert or Replace Item with primary key
        /// </summary>
        /// <param name="item">Item inserted.</param>
        public async override Task<bool> InsertOrReplaceItemAsync(TEntity item)
        {
            var entyDTO = GetNewDTOFromEntity(item);

            // Replaces the row that has the same primary key, or inserts a new one when none
            // exists.
            var resultInt = await _dbAsyncConnection.InsertOrReplaceAsync(entyDTO);
            return (resultInt > 0);
        }

        /// <summary>
        /// Inserts list of items with replace option
        /// </summary>
        /// <param name="items">Items to be inserted or replace</param>
        /// <returns>Returns true if all goes properly</returns>
        public async override Task<bool> InsertOrReplaceItemsAsync(IEnumerable<TEntity> items)
        {
            int resultInt = 0;
            var entityDTOs = items?.Select(GetNewDTOFromEntity);

            //Batch update
            if (_dbAsyncConnection.GetConnection().IsInTransaction)//SQLite.Net-PCL doesn't allow bringin in new transaction while running transcation.)
            {
                foreach (var item in entityDTOs)
                {
                    resultInt = resultInt + await _dbAsyncConnection.InsertOrReplaceAsync(item);
                }
            }
            else
            {
                // The lambda runs synchronously on the wrapped connection and adds to the captured
                // resultInt. The total is final only after the await returns.
                await _dbAsyncConnection.RunInTransactionAsync((tran) =>
                {
                    foreach (var item in entityDTOs)
                    {
                        resultInt = resultInt + tran.InsertOrReplace(item);
                    }
                });
            }
            // True only when the number of affected rows equals the number of items passed in.
            return (resultInt == items?.Count());
        }

        /// <summary>
        /// Insert List items without primary key.
        /// </summary>
        public async override Task<bool> InsertItemsAsync(IEnumerable<TEntity> items)
        {
            var entityDTOs = items?.Select(GetNewDTOFromEntity);
            // Same rule as in UpdateItemsAsync: a wrapping transaction is used only when none is
            // open.
            var resultInt = await _dbAsyncConnection.InsertAllAsync(entityDTOs, !_dbAsyncConnection.GetConnection().IsInTransaction);
            return (resultInt == items?.Count());
        }

        public async override Task<bool> DeleteItemAsync(TEntity item)
        {
            // Delete finds the row by the DTO's primary key.
            var entyDTO = GetNewDTOFromEntity(item);

            var resultInt = await _dbAsyncConnection.DeleteAsync(entyDTO);
            return (resultInt > 0);
        }

        public async override Task<bool> DeleteItemsAsync(IEnumerable<TEntity> items)
        {
            int resultInt = 0;
            var entityDTOs = items?.Select(GetNewDTOFromEntity);

            //Batch update
            if (_dbAsyncConnection.GetConnection().IsInTransaction) //SQLite.Net-PCL doesn't allow bringin in new transaction while running transcation.)
            {
                foreach (var item in entityDTOs)
                {
                    resultInt = resultInt + await _dbAsyncConnection.DeleteAsync(item);
                }
            }
            else
            {
                await _dbAsyncConnection.RunInTransactionAsync((tran) =>
                {
                    foreach (var item in entityDTOs)
                    {
                        resultInt = resultInt + tran.Delete(item);
                    }
                });
            }
            return (resultInt == items?.Count());
        }

        /// <summary>
        /// Deletes items from database with the given filter.
        /// </summary>
        public async override Task<bool> DeleteItemsAsync(Expression<Func<TCommonInterface, bool>> filter)
        {
            if (filter != null)
            {
                Expression<Func<TEntityDTO,bool>> filterForDTO;
                try
                {
                    filterForDTO = ExpressionInputTypeChanger.ChangeInputType<TCommonInterface, TEntityDTO, bool>(filter);
                }
                catch (Exception ex)
                {
                    _logger.Error($"Could not translate filter : {filter.ToString()}", ex);
                    return false;
                }

                int itemsCount = 0;
                int resultInt = 0;

                List<TEntityDTO> list = null;
                // The matching rows are read first and then deleted one by one, so each row counts
                // once in resultInt.
                if(_dbAsyncConnection.GetConnection().IsInTransaction)
                {
                    try
                    {
                        //This may fail, if sqlite doesn't know the class we are adding the filter too, bnut if the filter is simple, this method works.
                        list = await _dbAsyncConnection.Table<TEntityDTO>().Where(filterForDTO).ToListAsync();
                    }
                    catch (Exception ex)
                    {
                        _logger.Warning($"Couldn't apply filter to SQLite Engine.{ex.ToString()}");
                        //This method applies the filter but reads the any items to the memory
                        list = (await _dbAsyncConnection.Table<TEntityDTO>().ToListAsync()).FindAll(filterForDTO.Compile().Invoke);
                    }
                    // itemsCount is the number of rows that matched, not the number of items the
                    // caller holds.
                    itemsCount =list.Count();
                    foreach (var item in list)
                    {
                        resultInt = resultInt + await _dbAsyncConnection.DeleteAsync(item);
                    }
                }
                else
                {
                    await _dbAsyncConnection.RunInTransactionAsync((tran) =>
                    {
                        List<TEntityDTO> tranList;
                        try
                        {
                            //This may fail, if sqlite doesn't know the class we are adding the filter too, bnut if the filter is simple, this method works.
                            tranList = tran.Table<TEntityDTO>().Where(filterForDTO).ToList();
                        }
                        catch (Exception ex)
                        {
                            _logger.Warning($"Couldn't apply filter to SQLite Engine.{ex.ToString()}");
                            //This method applies the filter but reads the any items to the memory
                            tranList = tran.Table<TEntityDTO>().ToList().FindAll(filterForDTO.Compile().Invoke);
                        }
                        // Set inside the transaction lambda, so it is read only after the await
                        // completes.
                        itemsCount = tranList.Count();
                        foreach (var item in tranList)
                        {
                            resultInt = resultInt + tran.Delete(item);
                        }
                    });
                }
                // A filter that matches no rows gives 0 == 0, which is true.
                return (itemsCount == resultInt);
            }
            else
            {
                // A null filter deletes nothing and reports false, so it never clears the table.
                return false;
            }
        }

        /// <summary>
        /// If these methods is to be called, this must be the first thing called in an transaction.
        /// </summary>
        /// <returns></returns>
        public async override Task<(bool success, string transactionSavePoint)> BeginTransactionAsync()
        {
            // Starts as failure with an empty save point name, which is what every failure path
            // returns.
            var ret = (false, string.Empty);
            try
            {
                // Returns false when a transaction is already open, so only the outermost caller
                // starts one. Nested callers must not commit or roll back on its behalf.
                if (_dbAsyncConnection.GetConnection().IsInTransaction)
                {
                    ret.Item1 = false;
                    return ret;
                }
                // Opens the transaction through a save point and returns that save point's name.
                // Pass the name to RollBackTransactionAsync to undo only back to this point.
                ret.Item2 = _dbAsyncConnection.GetConnection().SaveTransactionPoint();
                ret.Item1 = true;
                return ret;
            }
            catch (Exception e)
            {
                _logger.Error("SynotroDataAccessSQLite.BeginTransactionAsync Error: " + e.Message, e);
                ret.Item1 = false;
                return ret;
            }
        }

        /// <summary>
        /// If these methods is to be called, this must be the first thing called in an transaction.
        /// </summary>
        public async override Task<(bool success, string transactionSavePoint)> SaveTransactionPointAsync()
        {
            var ret = (false,string.Empty);
            try
            {
                // Opens a transaction when none is open; inside one, adds a savepoint to it.
                ret.Item2=_dbAsyncConnection.GetConnection().SaveTransactionPoint();
                ret.Item1 = true;
                return ret;
            }
            catch (Exception e)
            {
                _logger.Error("SynotroDataAccessSQLite.BeginTransactionAsync Error: " + e.Message, e);
                ret.Item1 = false;
                return ret;
            }
        }

        public async override Task<bool> CommitTransactionAsync()
        {
            try
            {
                // Commit applies only when a transaction is open. Otherwise the result is false
                // and nothing is written.
                if (_dbAsyncConnection.GetConnection().IsInTransaction)
                {
                    _dbAsyncConnection.GetConnection().Commit();
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                _logger.Error("SynotroDataAccessSQLite.BeginTransactionAsync Error: " + e.Message, e);
                return false;
            }
        }

        public  async override Task<bool> RollBackTransactionAsync(string transactionSavePoint = null)
        {
            try
            {
                if (_dbAsyncConnection.GetConnection().IsInTransaction)
                {
                    // A null or blank name rolls back the whole transaction. A given name undoes
                    // only the work done after that save point.
                    if (!string.IsNullOrWhiteSpace(transactionSavePoint))
                    {
                        _dbAsyncConnection.GetConnection().RollbackTo(transactionSavePoint);
                    }
                    else
                    {
                        _dbAsyncConnection.GetConnection().Rollback();
                    }
                    return true;
                }
                // With no open transaction there is nothing to roll back, so the result is false.
                return false;
            }
            catch (Exception e)
            {
                _logger.Error("SynotroDataAccessSQLite.BeginTransactionAsync Error: " + e.Message, e);
                return false;
            }
        }
    }
}
