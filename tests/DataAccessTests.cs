/*
 * Exercises the PribeRix SQLite data layer on test.db3 in TestDb.Folder: a simple repository, a
 * transactional repository, and a DTO-backed repository resolved from Synotro.IoC. Note and Book
 * are minimal entities with auto-increment keys, and BookDto converts to and from Book. Each test
 * drops its table first, so rows from earlier runs do not count. The container test registers
 * singletons in the shared static container.
 */
using System.Linq;
using System.Threading.Tasks;
using PribeRix.Core;
using PribeRix.Core.Entities;
using PribeRix.Core.Log;
using PribeRix.DataAccess;
using PribeRix.DataAccess.Extensions;
using PribeRix.DataAccess.Repository;
using PribeRix.DataAccess.SQLite;
using PribeRix.DataAccess.SQLite.Connection;
using SQLite;
using Xunit;

namespace BrisaTec.Tests
{
    /// <summary>
    /// Id is given by SQLite on insert, and the test reads note.Id afterwards, so the insert writes
    /// the new key back into the object.
    /// </summary>
    public class Note : ISynotroEntity
    {
        [PrimaryKey, AutoIncrement]
        public long Id { get; set; }
        public string Text { get; set; }
    }

    public interface IBook : ISynotroEntity
    {
        string Title { get; set; }
    }

    public class Book : IBook
    {
        [PrimaryKey, AutoIncrement]
        public long Id { get; set; }
        public string Title { get; set; }
    }

    /// <summary>
    /// Derives from Book to carry the same columns. FromEntity and ToEntity copy Id and Title in
    /// each direction.
    /// </summary>
    public class BookDto : Book, ISynotroEntityDto<Book>
    {
        public ISynotroEntityDto<Book, long> FromEntity(Book entity) => new BookDto { Id = entity.Id, Title = entity.Title };
        public Book ToEntity() => new Book { Id = Id, Title = Title };
    }

    public class DataAccessTests
    {
        private static SynotroSimpleDataAccessorSQLite<Note> NewAccessor()
            => new SynotroSimpleDataAccessorSQLite<Note>(new TestLogger(), new SQLiteDbFileLocator("test.db3", TestDb.Folder));

        [Fact]
        public async Task SimpleRepositoryStoresFindsUpdatesAndDeletes()
        {
            var repository = new SynotroSimpleRepositoryBase<Note, long>(NewAccessor());
            await repository.DropAsync(true);
            var note = new Note { Text = "first" };
            Assert.True(await repository.InsertItemAsync(note));
            Assert.True(await repository.InsertItemsAsync(new[] { new Note { Text = "second" }, new Note { Text = "third" } }));

            // The key written back by the insert finds the row again, both by key and by
            // predicate.
            Assert.Equal("first", (await repository.GetItemAsync(note.Id)).Text);
            Assert.Equal(note.Id, (await repository.GetItemAsync(n => n.Text == "first")).Id);
            note.Text = "changed";
            Assert.True(await repository.UpdateItemAsync(note));
            Assert.Equal(new[] { "changed" }, (await repository.GetItemsAsync(n => n.Text.StartsWith("ch"))).Select(n => n.Text));

            Assert.True(await repository.DeleteItemsAsync(n => n.Text == "second"));
            // Three rows were inserted and one deleted, which leaves 2.
            Assert.Equal(2, (await repository.GetItemsAsync()).Count());
            Assert.True(await repository.DropAsync(true));
            Assert.Empty(await repository.GetItemsAsync());
            // After a drop the repository reads as empty, and a second drop right away reports
            // false.
            Assert.False(await repository.DropAsync(true));
        }

        [Fact]
        public async Task TransactionsRollBackCommitAndRefuseNesting()
        {
            var repository = new SynotroTransactionalSimpleRepository<Note, long>(NewAccessor());
            await repository.DropAsync(true);

            // Begin returns a tuple whose success flag tells whether a transaction was opened; a
            // second begin while one is open is refused.
            Assert.True((await repository.BeginTransactionAsync()).success);
            await repository.InsertItemAsync(new Note { Text = "lost" });
            Assert.False((await repository.BeginTransactionAsync()).success);
            Assert.True(await repository.RollBackTransactionAsync());
            Assert.Empty(await repository.GetItemsAsync());

            Assert.True((await repository.BeginTransactionAsync()).success);
            await repository.InsertItemAsync(new Note { Text = "kept" });
            Assert.True(await repository.CommitTransactionAsync());
            // After a commit no transaction is open, so a second commit reports false.
            Assert.False(await repository.CommitTransactionAsync());
            Assert.Equal("kept", (await repository.GetItemsAsync()).Single().Text);

            Assert.True((await repository.BeginTransactionAsync()).success);
            await repository.InsertItemAsync(new Note { Text = "before the point" });
            var point = await repository.SaveTransactionPointAsync();
            Assert.True(point.success);
            await repository.InsertItemAsync(new Note { Text = "after the point" });
            // Rolling back to the save point drops only "after the point"; the commit keeps
            // "before the point" behind the earlier "kept".
            Assert.True(await repository.RollBackTransactionAsync(point.transactionSavePoint));
            Assert.True(await repository.CommitTransactionAsync());
            Assert.Equal(new[] { "kept", "before the point" }, (await repository.GetItemsAsync()).Select(n => n.Text));
        }

        [Fact]
        public async Task DtoAccessorRegisteredInTheContainerFiltersOnTheCommonInterface()
        {
            // The logger and file locator are registered first so the container can build what
            // RegisterDataAccess registers. That call ties together the entity, its DTO, the
            // common interface, the key type, the accessor and the repository.
            Synotro.IoC.RegisterSingleton<ISynotroLogger>(new TestLogger());
            Synotro.IoC.RegisterSingleton<ISQLiteDbFileLocator>(new SQLiteDbFileLocator("test.db3", TestDb.Folder));
            Synotro.IoC.RegisterDataAccess<Book, BookDto, IBook, long, SynotroDataAccessSQLite<Book, BookDto, IBook>, SynotroRepository<Book, IBook, long>>();
            var repository = Synotro.IoC.Resolve<SynotroRepository<Book, IBook, long>>();
            await repository.DropAsync(true);

            await repository.InsertItemsAsync(new[] { new Book { Title = "Dune" }, new Book { Title = "Emma" } });

            var found = await repository.GetItemAsync(b => b.Title == "Emma");
            // Items come back as Book, not BookDto, even though the accessor is built on the DTO.
            Assert.IsType<Book>(found);
            Assert.Equal("Emma", found.Title);
            Assert.Equal("Emma", (await repository.GetItemAsync(found.Id)).Title);
            // A key 100 past an existing row's key returns null, not an exception.
            Assert.Null(await repository.GetItemAsync(found.Id + 100));
            Assert.Equal(new[] { "Dune" }, (await repository.GetItemsAsync(b => b.Title.StartsWith("D"))).Select(b => b.Title));
        }
    }
}
