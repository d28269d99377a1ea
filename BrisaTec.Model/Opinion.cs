/*
 * Maps one opinion entry on an album. Every field is a string, including ids, the Note score and
 * both dates, so values pass through exactly as sent and no date or number parsing can fail on
 * read. Keys mix French names such as IdAvis and Commentaire with snake_case avatar keys.
 */
using Newtonsoft.Json;

namespace BrisaTec.Model
{
    public class Opinion
    {
        [JsonProperty("IdAvis")]
        public string OpinionId { get; set; }

        [JsonProperty("IdAlbum")]
        public string AlbumId { get; set; }

        [JsonProperty("UserCre")]
        public string CreatorUser { get; set; }

        [JsonProperty("DateCre")]
        public string CreationDate { get; set; }

        [JsonProperty("PublishDate")]
        public string PublishDate { get; set; }

        [JsonProperty("Note")]
        public string Score { get; set; }

        [JsonProperty("Commentaire")]
        public string Comment { get; set; }

        [JsonProperty("Couverture")]
        public string Cover { get; set; }

        [JsonProperty("CouvertureSmall")]
        public string SmallCover { get; set; }

        [JsonProperty("Num")]
        public string Num { get; set; }

        [JsonProperty("Titre")]
        public string Title { get; set; }

        [JsonProperty("user_avatar_type")]
        public string UserTypeAvatar { get; set; }

        [JsonProperty("user_avatar")]
        public string UserAvatar { get; set; }

        [JsonProperty("avatar")]
        public string Avatar { get; set; }

    }
}
