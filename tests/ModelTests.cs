/*
 * Checks that album JSON is read into the model: dates in day/month/year, month/year and timestamp
 * layouts, a null date, and a nested rating block. It also checks the converter that turns a
 * dedication value into the string "1" or "0".
 */
using System;
using BrisaTec.Model;
using BrisaTec.Model.JsonConverter;
using Newtonsoft.Json;
using Xunit;

namespace BrisaTec.Tests
{
    public class ModelTests
    {
        [Fact]
        public void AlbumFullReadsDatesInTheirFormatsAndTheRatingBlock()
        {
            // The JSON mixes three date layouts: month/year only, day/month/year, and
            // day/month/year with a time. The month/year value is expected to land on the first
            // day of that month.
            var album = JsonConvert.DeserializeObject<AlbumFull>(@"{""online"":{""DL"":""03/2015"",""DateAchat"":""25/12/2019"",""DateMod"":""25/12/2019 14:05:09"",""DateImpression"":null},
                ""generique"":{""Rater"":{""Id"":7,""Note"":4.5,""Count"":12,""Voted"":true}}}");

            Assert.Equal(new DateTime(2015, 3, 1), album.Online.LegalDeposit);
            Assert.Equal(new DateTime(2019, 12, 25), album.Online.BuyingDate);
            Assert.Equal(new DateTime(2019, 12, 25, 14, 5, 9), album.Online.UpdateDate);
            Assert.Null(album.Online.PrintDate);
            Assert.Equal(4.5, album.Generic.Rater.Note);
            Assert.Equal(12, album.Generic.Rater.Count);
            Assert.True(album.Generic.Rater.Voted);
            // A rating sent as the literal false rather than an object is expected to yield a null
            // Rater instead of a deserialization error.
            Assert.Null(JsonConvert.DeserializeObject<AlbumGeneric>(@"{""Rater"":false}").Rater);
        }

        [Fact]
        public void DedicaceConverterMapsAnObjectToOneAndNullToZero()
        {
            var converter = new DedicaceConverter();
            // Any object counts as one whatever its fields, a JSON null becomes zero, and a string
            // already holding "1" passes through unchanged.
            Assert.Equal("1", JsonConvert.DeserializeObject<string>(@"{""IdGallerie"":3}", converter));
            Assert.Equal("0", JsonConvert.DeserializeObject<string>("null", converter));
            Assert.Equal("1", JsonConvert.DeserializeObject<string>(@"""1""", converter));
        }
    }
}
