/*
 * SQLite row for the user profile, mirroring the JSON User type through IUserEntity. It holds the
 * identity, token, subscription flags, the current collection and counters. The copy constructor
 * lets a deserialized User be persisted directly.
 */
using BrisaTec.Model.Interfaces;
using SQLite;
using System.Collections.Generic;

namespace BrisaTec.Model.Entities
{
    public class UserEntity : IUserEntity
    {
        public UserEntity()
        {
        }

        /// <summary>
        /// Copies every IUserEntity value except Id, which is not passed on and stays 0 unless set
        /// afterwards.
        /// </summary>
        public UserEntity(IUserEntity user) : this(user.UserId, user.Username, user.Token, user.Perso1, user.Perso2, user.Perso3, user.Perso4, user.Presque, user.Subscription, user.Paying, user.Message, user.SubscriptionEnd, user.CollectionId, user.CollectionName, user.Collections, user.NbAlbums, user.NbWishlist, user.NbSeries, user.Avatar)
        {
        }

        /// <summary>
        /// Assigns the values as given. The collections list is kept by reference, so changes to
        /// the source list show through here.
        /// </summary>
        public UserEntity(long? userId, string username, string token, string perso1, string perso2, string perso3, string perso4, string presque, bool subscription, bool paying, string message, string subscriptionEnd, string collectionId, string collectionName, List<Collection> collections, int nbAlbums, int nbWishlist, int nbSeries, string avatar)
        {
            UserId = userId;
            Username = username;
            Token = token;
            Perso1 = perso1;
            Perso2 = perso2;
            Perso3 = perso3;
            Perso4 = perso4;
            Presque = presque;
            Subscription = subscription;
            Paying = paying;
            Message = message;
            SubscriptionEnd = subscriptionEnd;
            CollectionId = collectionId;
            CollectionName = collectionName;
            Collections = collections;
            NbAlbums = nbAlbums;
            NbWishlist = nbWishlist;
            NbSeries = nbSeries;
            Avatar = avatar;
        }

        /// <summary>
        /// A primary key without AutoIncrement. No constructor sets it, so the caller must assign
        /// Id before saving, or every row will use 0.
        /// </summary>
        [PrimaryKey]
        public long Id { get; set; }

        /// <summary>
        /// Nullable, so a missing remote user id can be told apart from 0.
        /// </summary>
        public long? UserId { get; set; }

        public string Username { get; set; }

        public string Token { get; set; }

        public string Perso1 { get; set; }

        public string Perso2 { get; set; }

        public string Perso3 { get; set; }

        public string Perso4 { get; set; }

        public string Presque { get; set; }

        /// <summary>
        /// Subscription and Paying are separate flags, and neither one is derived from the other.
        /// </summary>
        public bool Subscription { get; set; }

        public bool Paying { get; set; }

        public string Message { get; set; }

        public string SubscriptionEnd { get; set; }

        public string CollectionId { get; set; }

        public string CollectionName { get; set; }

        /// <summary>
        /// Not stored by SQLite, so Collections is null on rows read back from the table unless
        /// filled separately.
        /// </summary>
        [Ignore]
        public List<Collection> Collections { get; set; }

        /// <summary>
        /// Counters are stored as given and are not recounted from local rows.
        /// </summary>
        public int NbAlbums { get; set; }

        public int NbWishlist { get; set; }

        public int NbSeries { get; set; }

        public string Avatar { get; set; }
    }
}
