/*
 * JSON shape of the user profile and session returned by the server, using lowercase snake-case
 * keys. It satisfies IUserEntity, so it can be turned into the SQLite UserEntity and back. The
 * copy constructors carry every profile value except Id.
 */
using BrisaTec.Model.Interfaces;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BrisaTec.Model
{
    public class User : IUserEntity
    {
        public User()
        {
        }

        /// <summary>
        /// Copies every IUserEntity value except Id; the Collections list is shared by reference
        /// with the source.
        /// </summary>
        public User(IUserEntity user) : this(user.UserId, user.Username, user.Token, user.Perso1, user.Perso2, user.Perso3, user.Perso4, user.Presque, user.Subscription, user.Paying, user.Message, user.SubscriptionEnd, user.CollectionId, user.CollectionName, user.Collections, user.NbAlbums, user.NbWishlist, user.NbSeries, user.Avatar)
        {
        }

        /// <summary>
        /// Assigns every value as given, with no checks. Id is left at 0.
        /// </summary>
        public User(long? userId, string username, string token, string perso1, string perso2, string perso3, string perso4, string presque, bool subscription, bool paying, string message, string subscriptionEnd, string collectionId, string collectionName, List<Collection> collections, int nbAlbums, int nbWishlist, int nbSeries, string avatar)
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
        /// Nullable, so a missing or null "user_id" stays null.
        /// </summary>
        [JsonProperty("user_id")]
        public long? UserId { get; set; }

        /// <summary>
        /// The server key "jeton" maps to Token.
        /// </summary>
        [JsonProperty("jeton")]
        public string Token { get; set; }

        [JsonProperty("perso1")]
        public string Perso1 { get; set; }

        [JsonProperty("perso2")]
        public string Perso2 { get; set; }

        [JsonProperty("perso3")]
        public string Perso3 { get; set; }

        [JsonProperty("perso4")]
        public string Perso4 { get; set; }

        [JsonProperty("presque")]
        public string Presque { get; set; }

        /// <summary>
        /// "abo" and "payant" are read as booleans, so the JSON must send true or false for them.
        /// </summary>
        [JsonProperty("abo")]
        public bool Subscription { get; set; }

        [JsonProperty("payant")]
        public bool Paying { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("username")]
        public string Username { get; set; }

        /// <summary>
        /// "limit" is kept as a raw string; no date parsing happens here.
        /// </summary>
        [JsonProperty("limit")]
        public string SubscriptionEnd { get; set; }

        [JsonProperty("collection_id")]
        public string CollectionId { get; set; }

        [JsonProperty("collection_nom")]
        public string CollectionName { get; set; }

        /// <summary>
        /// Serialized here, but UserEntity does not store it, so it is lost when a user goes
        /// through the database.
        /// </summary>
        [JsonProperty("collections")]
        public List<Collection> Collections { get; set; }

        /// <summary>
        /// Counters as reported by the server.
        /// </summary>
        [JsonProperty("nb_albums")]
        public int NbAlbums { get; set; }

        [JsonProperty("nb_wishlist")]
        public int NbWishlist { get; set; }

        [JsonProperty("nb_series")]
        public int NbSeries { get; set; }

        [JsonProperty("avatar")]
        public string Avatar { get; set; }

        /// <summary>
        /// Local key only, never sent or read in JSON.
        /// </summary>
        [JsonIgnore]
        public long Id { get; set; }
    }
}
