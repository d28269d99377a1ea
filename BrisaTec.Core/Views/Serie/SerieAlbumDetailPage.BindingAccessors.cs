/*
 * Holds the static accessors that connect this page's bindings to properties of
 * SerieAlbumDetailPageViewModel, some directly on the view model and most several objects deep.
 * Each bound value has a getter that walks the property path and returns a tuple of the value and
 * a flag saying whether every link of the path was non-null. Most values also have a setter that
 * walks the same path and writes only at its end, and each has one or more functions that return
 * the objects along that path, one per link. Two nested routes recur:
 * CollectionAlbum.Album.Generic (or .Online) and Album.Album. Nothing here holds state; every call
 * reads the view model passed in.
 */
using BrisaTec.Core.ViewModels.Serie;
using BrisaTec.Model;
using BrisaTec.Model.ApiModel;
using Prism.Mvvm;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;

namespace BrisaTec.Core.Views.Serie
{
    public partial class SerieAlbumDetailPage : ContentPage
    {
        /// <summary>
        /// Reads the ColorAuthor property that sits directly on the view model, so the path has a
        /// single link and the null check on the view model is the only guard.
        /// </summary>
        private static (string, bool) GetColorAuthor(SerieAlbumDetailPageViewModel viewModel)
        {
            // The flag in the returned tuple is true only when this branch is taken, which is how
            // a caller tells a missing view model apart from a ColorAuthor that is itself null.
            if (viewModel != null)
            {
                return (viewModel.ColorAuthor, true);
            }
            // default for (string, bool) is (null, false): no value and a failed path.
            return default;
        }

        /// <summary>
        /// Writes ColorAuthor back to the view model; with a null view model the call does nothing
        /// and raises no error.
        /// </summary>
        private static void SetColorAuthor(SerieAlbumDetailPageViewModel viewModel, string value)
        {
            if (viewModel != null)
            {
                viewModel.ColorAuthor = value;
                return;
            }
        }

        /// <summary>
        /// Returns the object that owns ColorAuthor, which for this one-link path is the view model
        /// itself.
        /// </summary>
        private static object ColorAuthorSource(SerieAlbumDetailPageViewModel viewModel) => viewModel;

        /// <summary>
        /// Follows viewModel → CollectionAlbum → Album (AlbumFull) → Generic (AlbumGeneric) and
        /// reads LegalDeposit. For example, if CollectionAlbum is null the result is (null, false),
        /// while a fully present path whose LegalDeposit is null gives (null, true).
        /// </summary>
        private static (DateTime?, bool) GetLegalDeposit(SerieAlbumDetailPageViewModel viewModel)
        {
            // current holds each object of the path in turn and is cast back to its expected type
            // at the next step, so one variable serves the whole walk.
            object current = viewModel;
            if (viewModel != null)
            {
                // Each step stops at the first null link rather than throwing, so a view model
                // whose album data has not arrived yet still yields a result.
                current = (current as SerieAlbumDetailPageViewModel).CollectionAlbum;
                if (current != null)
                {
                    current = (current as CollectionAlbum).Album;
                    if (current != null)
                    {
                        current = (current as AlbumFull).Generic;
                        if (current != null)
                        {
                            // Reached only when all four objects exist, which is the one case
                            // where the flag is true.
                            return ((current as AlbumGeneric).LegalDeposit, true);
                        }
                    }
                }
            }
            // For a nullable DateTime this default is (null, false).
            return default;
        }

        /// <summary>
        /// Walks the same four-link path as GetLegalDeposit and assigns the value on the
        /// AlbumGeneric at its end; if any link is null the value is dropped silently.
        /// </summary>
        private static void SetLegalDeposit(SerieAlbumDetailPageViewModel viewModel, DateTime? value)
        {
            object current = viewModel;
            if (viewModel != null)
            {
                current = (current as SerieAlbumDetailPageViewModel).CollectionAlbum;
                if (current != null)
                {
                    current = (current as CollectionAlbum).Album;
                    if (current != null)
                    {
                        current = (current as AlbumFull).Generic;
                        if (current != null)
                        {
                            (current as AlbumGeneric).LegalDeposit = value;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// LegalDepositSource, LegalDepositCollectionAlbum, LegalDepositAlbum and
        /// LegalDepositGeneric return the path's objects in order, from the view model down to the
        /// AlbumGeneric that owns LegalDeposit.
        /// </summary>
        private static object LegalDepositSource(SerieAlbumDetailPageViewModel viewModel) => viewModel;

        /// <summary>
        /// Unlike the getter, this function has no null checks: it dereferences viewModel directly,
        /// so a null view model throws instead of returning null.
        /// </summary>
        private static object LegalDepositCollectionAlbum(SerieAlbumDetailPageViewModel viewModel) => viewModel.CollectionAlbum;

        /// <summary>
        /// Needs both viewModel and viewModel.CollectionAlbum to be non-null, since a null link
        /// throws a NullReferenceException.
        /// </summary>
        private static object LegalDepositAlbum(SerieAlbumDetailPageViewModel viewModel) => viewModel.CollectionAlbum.Album;

        /// <summary>
        /// Returns the AlbumGeneric owning LegalDeposit; all three earlier links must be non-null
        /// for this to succeed.
        /// </summary>
        private static object LegalDepositGeneric(SerieAlbumDetailPageViewModel viewModel) => viewModel.CollectionAlbum.Album.Generic;

        /// <summary>
        /// Editor is reached through the other route, viewModel → Album (BelAlbum) → Album
        /// (AlbumGeneric), which has one link fewer than the CollectionAlbum route.
        /// </summary>
        private static (string, bool) GetEditor(SerieAlbumDetailPageViewModel viewModel)
        {
            object current = viewModel;
            if (viewModel != null)
            {
                // This route starts from the view model's Album property, not from
                // CollectionAlbum, so the two groups of fields can resolve independently: one may
                // give true while the other gives false.
                current = (current as SerieAlbumDetailPageViewModel).Album;
                if (current != null)
                {
                    // The inner Album of BelAlbum is cast to AlbumGeneric, the same type that the
                    // CollectionAlbum route reaches through Generic.
                    current = (current as BelAlbum).Album;
                    if (current != null)
                    {
                        return ((current as AlbumGeneric).Editor, true);
                    }
                }
            }
            // Returns (null, false) when either the view model or any album object on the path is
            // missing.
            return default;
        }

        /// <summary>
        /// Assigns Editor on the AlbumGeneric reached through BelAlbum; nothing is written unless
        /// all three objects exist.
        /// </summary>
        private static void SetEditor(SerieAlbumDetailPageViewModel viewModel, string value)
        {
            object current = viewModel;
            if (viewModel != null)
            {
                current = (current as SerieAlbumDetailPageViewModel).Album;
                if (current != null)
                {
                    current = (current as BelAlbum).Album;
                    if (current != null)
                    {
                        (current as AlbumGeneric).Editor = value;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// EditorSource, EditorAlbum and EditorAlbumGeneric give the three objects of the Editor
        /// path, from the view model to the AlbumGeneric.
        /// </summary>
        private static object EditorSource(SerieAlbumDetailPageViewModel viewModel) => viewModel;

        /// <summary>
        /// Throws if viewModel is null, because it has no null check.
        /// </summary>
        private static object EditorAlbum(SerieAlbumDetailPageViewModel viewModel) => viewModel.Album;

        /// <summary>
        /// Throws if viewModel or viewModel.Album is null.
        /// </summary>
        private static object EditorAlbumGeneric(SerieAlbumDetailPageViewModel viewModel) => viewModel.Album.Album;

        /// <summary>
        /// Same BelAlbum route as Editor, reading Format instead.
        /// </summary>
        private static (string, bool) GetFormat(SerieAlbumDetailPageViewModel viewModel)
        {
            object current = viewModel;
            if (viewModel != null)
            {
                current = (current as SerieAlbumDetailPageViewModel).Album;
                if (current != null)
                {
                    current = (current as BelAlbum).Album;
                    if (current != null)
                    {
                        return ((current as AlbumGeneric).Format, true);
                    }
                }
            }
            return default;
        }

        /// <summary>
        /// Writes Format at the end of the BelAlbum route, or does nothing when a link is missing.
        /// </summary>
        private static void SetFormat(SerieAlbumDetailPageViewModel viewModel, string value)
        {
            object current = viewModel;
            if (viewModel != null)
            {
                current = (current as SerieAlbumDetailPageViewModel).Album;
                if (current != null)
                {
                    current = (current as BelAlbum).Album;
                    if (current != null)
                    {
                        (current as AlbumGeneric).Format = value;
                        return;
                    }
                }
            }
        }

        private static object FormatSource(SerieAlbumDetailPageViewModel viewModel) => viewModel;

        /// <summary>
        /// Throws for a null view model; FormatAlbumGeneric below also needs Album to be non-null.
        /// </summary>
        private static object FormatAlbum(SerieAlbumDetailPageViewModel viewModel) => viewModel.Album;

        private static object FormatAlbumGeneric(SerieAlbumDetailPageViewModel viewModel) => viewModel.Album.Album;

        /// <summary>
        /// NbPages is a nullable int, so the tuple tells three cases apart: (48, true) for a known
        /// page count, (null, true) for a present album with no count, and (null, false) for a
        /// broken path.
        /// </summary>
        private static (int?, bool) GetNbPages(SerieAlbumDetailPageViewModel viewModel)
        {
            object current = viewModel;
            if (viewModel != null)
            {
                current = (current as SerieAlbumDetailPageViewModel).Album;
                if (current != null)
                {
                    current = (current as BelAlbum).Album;
                    if (current != null)
                    {
                        return ((current as AlbumGeneric).NbPages, true);
                    }
                }
            }
            // Returns (null, false) here because default of int? is null, not zero.
            return default;
        }

        /// <summary>
        /// A null value clears NbPages on the AlbumGeneric, which is not the same as the silent
        /// skip that happens when the path is incomplete.
        /// </summary>
        private static void SetNbPages(SerieAlbumDetailPageViewModel viewModel, int? value)
        {
            object current = viewModel;
            if (viewModel != null)
            {
                current = (current as SerieAlbumDetailPageViewModel).Album;
                if (current != null)
                {
                    current = (current as BelAlbum).Album;
                    if (current != null)
                    {
                        (current as AlbumGeneric).NbPages = value;
                        return;
                    }
                }
            }
        }

        private static object NbPagesSource(SerieAlbumDetailPageViewModel viewModel) => viewModel;

        private static object NbPagesAlbum(SerieAlbumDetailPageViewModel viewModel) => viewModel.Album;

        /// <summary>
        /// Returns viewModel.Album.Album without checks, so it throws when the view model or its
        /// Album is null.
        /// </summary>
        private static object NbPagesAlbumGeneric(SerieAlbumDetailPageViewModel viewModel) => viewModel.Album.Album;

        /// <summary>
        /// Reads NormalCotation along the BelAlbum route; the value is a string and is returned as
        /// it is stored.
        /// </summary>
        private static (string, bool) GetNormalCotation(SerieAlbumDetailPageViewModel viewModel)
        {
            object current = viewModel;
            if (viewModel != null)
            {
                current = (current as SerieAlbumDetailPageViewModel).Album;
                if (current != null)
                {
                    current = (current as BelAlbum).Album;
                    if (current != null)
                    {
                        return ((current as AlbumGeneric).NormalCotation, true);
                    }
                }
            }
            return default;
        }

        /// <summary>
        /// Writes NormalCotation only when the view model, its BelAlbum and that album's
        /// AlbumGeneric are all present.
        /// </summary>
        private static void SetNormalCotation(SerieAlbumDetailPageViewModel viewModel, string value)
        {
            object current = viewModel;
            if (viewModel != null)
            {
                current = (current as SerieAlbumDetailPageViewModel).Album;
                if (current != null)
                {
                    current = (current as BelAlbum).Album;
                    if (current != null)
                    {
                        (current as AlbumGeneric).NormalCotation = value;
                        return;
                    }
                }
            }
        }

        private static object NormalCotationSource(SerieAlbumDetailPageViewModel viewModel) => viewModel;

        private static object NormalCotationAlbum(SerieAlbumDetailPageViewModel viewModel) => viewModel.Album;

        /// <summary>
        /// Last link of the NormalCotation path; like the other path functions it has no null
        /// checks.
        /// </summary>
        private static object NormalCotationAlbumGeneric(SerieAlbumDetailPageViewModel viewModel) => viewModel.Album.Album;

        /// <summary>
        /// OriginalEdition goes back to the four-link CollectionAlbum → Album → Generic route used
        /// by LegalDeposit.
        /// </summary>
        private static (string, bool) GetOriginalEdition(SerieAlbumDetailPageViewModel viewModel)
        {
            object current = viewModel;
            if (viewModel != null)
            {
                current = (current as SerieAlbumDetailPageViewModel).CollectionAlbum;
                if (current != null)
                {
                    current = (current as CollectionAlbum).Album;
                    if (current != null)
                    {
                        current = (current as AlbumFull).Generic;
                        if (current != null)
                        {
                            return ((current as AlbumGeneric).OriginalEdition, true);
                        }
                    }
                }
            }
            return default;
        }

        /// <summary>
        /// Walks the four-link route and sets OriginalEdition; a missing CollectionAlbum, AlbumFull
        /// or Generic means the value is not written.
        /// </summary>
        private static void SetOriginalEdition(SerieAlbumDetailPageViewModel viewModel, string value)
        {
            object current = viewModel;
            if (viewModel != null)
            {
                current = (current as SerieAlbumDetailPageViewModel).CollectionAlbum;
                if (current != null)
                {
                    current = (current as CollectionAlbum).Album;
                    if (current != null)
                    {
                        current = (current as AlbumFull).Generic;
                        if (current != null)
                        {
                            (current as AlbumGeneric).OriginalEdition = value;
                            return;
                        }
                    }
                }
            }
        }

        private static object OriginalEditionSource(SerieAlbumDetailPageViewModel viewModel) => viewModel;

        private static object OriginalEditionCollectionAlbum(SerieAlbumDetailPageViewModel viewModel) => viewModel.CollectionAlbum;

        private static object OriginalEditionAlbum(SerieAlbumDetailPageViewModel viewModel) => viewModel.CollectionAlbum.Album;

        /// <summary>
        /// Returns the AlbumGeneric owning OriginalEdition; it throws when any of viewModel,
        /// CollectionAlbum or Album is null.
        /// </summary>
        private static object OriginalEditionGeneric(SerieAlbumDetailPageViewModel viewModel) => viewModel.CollectionAlbum.Album.Generic;

        /// <summary>
        /// Valide is read from the same AlbumGeneric as OriginalEdition, so both getters succeed or
        /// fail together for a given view model.
        /// </summary>
        private static (string, bool) GetValide(SerieAlbumDetailPageViewModel viewModel)
        {
            object current = viewModel;
            if (viewModel != null)
            {
                current = (current as SerieAlbumDetailPageViewModel).CollectionAlbum;
                if (current != null)
                {
                    current = (current as CollectionAlbum).Album;
                    if (current != null)
                    {
                        current = (current as AlbumFull).Generic;
                        if (current != null)
                        {
                            return ((current as AlbumGeneric).Valide, true);
                        }
                    }
                }
            }
            return default;
        }

        /// <summary>
        /// Sets Valide on the Generic part of the collection album; with a broken path the call has
        /// no effect.
        /// </summary>
        private static void SetValide(SerieAlbumDetailPageViewModel viewModel, string value)
        {
            object current = viewModel;
            if (viewModel != null)
            {
                current = (current as SerieAlbumDetailPageViewModel).CollectionAlbum;
                if (current != null)
                {
                    current = (current as CollectionAlbum).Album;
                    if (current != null)
                    {
                        current = (current as AlbumFull).Generic;
                        if (current != null)
                        {
                            (current as AlbumGeneric).Valide = value;
                            return;
                        }
                    }
                }
            }
        }

        private static object ValideSource(SerieAlbumDetailPageViewModel viewModel) => viewModel;

        private static object ValideCollectionAlbum(SerieAlbumDetailPageViewModel viewModel) => viewModel.CollectionAlbum;

        private static object ValideAlbum(SerieAlbumDetailPageViewModel viewModel) => viewModel.CollectionAlbum.Album;

        /// <summary>
        /// Same chain as OriginalEditionGeneric, returned for the Valide path.
        /// </summary>
        private static object ValideGeneric(SerieAlbumDetailPageViewModel viewModel) => viewModel.CollectionAlbum.Album.Generic;

        /// <summary>
        /// Brooch uses the CollectionAlbum → Album → Generic route as well, so its flag matches
        /// those of LegalDeposit, OriginalEdition and Valide.
        /// </summary>
        private static (string, bool) GetBrooch(SerieAlbumDetailPageViewModel viewModel)
        {
            object current = viewModel;
            if (viewModel != null)
            {
                current = (current as SerieAlbumDetailPageViewModel).CollectionAlbum;
                if (current != null)
                {
                    current = (current as CollectionAlbum).Album;
                    if (current != null)
                    {
                        current = (current as AlbumFull).Generic;
                        if (current != null)
                        {
                            return ((current as AlbumGeneric).Brooch, true);
                        }
                    }
                }
            }
            return default;
        }

        /// <summary>
        /// Writes Brooch at the end of the four-link route and returns at once; a null link leaves
        /// every object untouched.
        /// </summary>
        private static void SetBrooch(SerieAlbumDetailPageViewModel viewModel, string value)
        {
            object current = viewModel;
            if (viewModel != null)
            {
                current = (current as SerieAlbumDetailPageViewModel).CollectionAlbum;
                if (current != null)
                {
                    current = (current as CollectionAlbum).Album;
                    if (current != null)
                    {
                        current = (current as AlbumFull).Generic;
                        if (current != null)
                        {
                            (current as AlbumGeneric).Brooch = value;
                            return;
                        }
                    }
                }
            }
        }

        private static object BroochSource(SerieAlbumDetailPageViewModel viewModel) => viewModel;

        private static object BroochCollectionAlbum(SerieAlbumDetailPageViewModel viewModel) => viewModel.CollectionAlbum;

        private static object BroochAlbum(SerieAlbumDetailPageViewModel viewModel) => viewModel.CollectionAlbum.Album;

        private static object BroochGeneric(SerieAlbumDetailPageViewModel viewModel) => viewModel.CollectionAlbum.Album.Generic;

        /// <summary>
        /// Integral is the last value read from AlbumGeneric through the collection album.
        /// </summary>
        private static (string, bool) GetIntegral(SerieAlbumDetailPageViewModel viewModel)
        {
            object current = viewModel;
            if (viewModel != null)
            {
                current = (current as SerieAlbumDetailPageViewModel).CollectionAlbum;
                if (current != null)
                {
                    current = (current as CollectionAlbum).Album;
                    if (current != null)
                    {
                        current = (current as AlbumFull).Generic;
                        if (current != null)
                        {
                            return ((current as AlbumGeneric).Integral, true);
                        }
                    }
                }
            }
            return default;
        }

        /// <summary>
        /// Sets Integral when every link is present, otherwise does nothing.
        /// </summary>
        private static void SetIntegral(SerieAlbumDetailPageViewModel viewModel, string value)
        {
            object current = viewModel;
            if (viewModel != null)
            {
                current = (current as SerieAlbumDetailPageViewModel).CollectionAlbum;
                if (current != null)
                {
                    current = (current as CollectionAlbum).Album;
                    if (current != null)
                    {
                        current = (current as AlbumFull).Generic;
                        if (current != null)
                        {
                            (current as AlbumGeneric).Integral = value;
                            return;
                        }
                    }
                }
            }
        }

        private static object IntegralSource(SerieAlbumDetailPageViewModel viewModel) => viewModel;

        private static object IntegralCollectionAlbum(SerieAlbumDetailPageViewModel viewModel) => viewModel.CollectionAlbum;

        private static object IntegralAlbum(SerieAlbumDetailPageViewModel viewModel) => viewModel.CollectionAlbum.Album;

        /// <summary>
        /// Returns the AlbumGeneric owning Integral and throws if any earlier link is null.
        /// </summary>
        private static object IntegralGeneric(SerieAlbumDetailPageViewModel viewModel) => viewModel.CollectionAlbum.Album.Generic;

        /// <summary>
        /// Loan branches at the AlbumFull: it reads Online (an AlbumOnline) instead of Generic, so
        /// it can resolve while the Generic values give false, or the reverse.
        /// </summary>
        private static (string, bool) GetLoan(SerieAlbumDetailPageViewModel viewModel)
        {
            object current = viewModel;
            if (viewModel != null)
            {
                current = (current as SerieAlbumDetailPageViewModel).CollectionAlbum;
                if (current != null)
                {
                    current = (current as CollectionAlbum).Album;
                    if (current != null)
                    {
                        // A null Online ends the walk with (null, false) even when Generic is
                        // present.
                        current = (current as AlbumFull).Online;
                        if (current != null)
                        {
                            return ((current as AlbumOnline).Loan, true);
                        }
                    }
                }
            }
            return default;
        }

        /// <summary>
        /// Writes Loan on the AlbumOnline part; nothing is set when Online or an earlier link is
        /// null.
        /// </summary>
        private static void SetLoan(SerieAlbumDetailPageViewModel viewModel, string value)
        {
            object current = viewModel;
            if (viewModel != null)
            {
                current = (current as SerieAlbumDetailPageViewModel).CollectionAlbum;
                if (current != null)
                {
                    current = (current as CollectionAlbum).Album;
                    if (current != null)
                    {
                        current = (current as AlbumFull).Online;
                        if (current != null)
                        {
                            (current as AlbumOnline).Loan = value;
                            return;
                        }
                    }
                }
            }
        }

        private static object LoanSource(SerieAlbumDetailPageViewModel viewModel) => viewModel;

        private static object LoanCollectionAlbum(SerieAlbumDetailPageViewModel viewModel) => viewModel.CollectionAlbum;

        private static object LoanAlbum(SerieAlbumDetailPageViewModel viewModel) => viewModel.CollectionAlbum.Album;

        /// <summary>
        /// Last link of the Loan path, the AlbumOnline; it throws when the view model,
        /// CollectionAlbum or Album is null.
        /// </summary>
        private static object LoanOnline(SerieAlbumDetailPageViewModel viewModel) => viewModel.CollectionAlbum.Album.Online;

        /// <summary>
        /// Comment is read along the BelAlbum route, so it depends on viewModel.Album rather than
        /// on CollectionAlbum.
        /// </summary>
        private static (string, bool) GetComment(SerieAlbumDetailPageViewModel viewModel)
        {
            object current = viewModel;
            if (viewModel != null)
            {
                current = (current as SerieAlbumDetailPageViewModel).Album;
                if (current != null)
                {
                    current = (current as BelAlbum).Album;
                    if (current != null)
                    {
                        return ((current as AlbumGeneric).Comment, true);
                    }
                }
            }
            return default;
        }

        /// <summary>
        /// Sets Comment on the AlbumGeneric inside BelAlbum, or returns without effect when the
        /// path is broken.
        /// </summary>
        private static void SetComment(SerieAlbumDetailPageViewModel viewModel, string value)
        {
            object current = viewModel;
            if (viewModel != null)
            {
                current = (current as SerieAlbumDetailPageViewModel).Album;
                if (current != null)
                {
                    current = (current as BelAlbum).Album;
                    if (current != null)
                    {
                        (current as AlbumGeneric).Comment = value;
                        return;
                    }
                }
            }
        }

        private static object CommentSource(SerieAlbumDetailPageViewModel viewModel) => viewModel;

        private static object CommentAlbum(SerieAlbumDetailPageViewModel viewModel) => viewModel.Album;

        private static object CommentAlbumGeneric(SerieAlbumDetailPageViewModel viewModel) => viewModel.Album.Album;

        /// <summary>
        /// Cover is a direct property of the view model, so it resolves whenever the view model is
        /// present, whatever state the album objects are in.
        /// </summary>
        private static (string, bool) GetCover(SerieAlbumDetailPageViewModel viewModel)
        {
            if (viewModel != null)
            {
                return (viewModel.Cover, true);
            }
            return default;
        }

        /// <summary>
        /// Assigns Cover directly; a null view model is ignored.
        /// </summary>
        private static void SetCover(SerieAlbumDetailPageViewModel viewModel, string value)
        {
            if (viewModel != null)
            {
                viewModel.Cover = value;
                return;
            }
        }

        private static object CoverSource(SerieAlbumDetailPageViewModel viewModel) => viewModel;

        /// <summary>
        /// Returns the view model's OpenImageCommand for the cover image. The Verso and Board
        /// getters return this same command property, so all three images share one command, and
        /// none of the three has a setter.
        /// </summary>
        private static (Prism.Commands.DelegateCommand<string>, bool) GetCoverOpenImageCommand(SerieAlbumDetailPageViewModel viewModel)
        {
            if (viewModel != null)
            {
                return (viewModel.OpenImageCommand, true);
            }
            return default;
        }

        /// <summary>
        /// The command getter's path has only one link, the view model.
        /// </summary>
        private static object CoverOpenImageCommandSource(SerieAlbumDetailPageViewModel viewModel) => viewModel;

        /// <summary>
        /// Verso is read straight from the view model, like Cover.
        /// </summary>
        private static (string, bool) GetVerso(SerieAlbumDetailPageViewModel viewModel)
        {
            if (viewModel != null)
            {
                return (viewModel.Verso, true);
            }
            return default;
        }

        /// <summary>
        /// Writes Verso on the view model when there is one.
        /// </summary>
        private static void SetVerso(SerieAlbumDetailPageViewModel viewModel, string value)
        {
            if (viewModel != null)
            {
                viewModel.Verso = value;
                return;
            }
        }

        private static object VersoSource(SerieAlbumDetailPageViewModel viewModel) => viewModel;

        /// <summary>
        /// Same OpenImageCommand as the cover getter, returned here for the verso image.
        /// </summary>
        private static (Prism.Commands.DelegateCommand<string>, bool) GetVersoOpenImageCommand(SerieAlbumDetailPageViewModel viewModel)
        {
            if (viewModel != null)
            {
                return (viewModel.OpenImageCommand, true);
            }
            return default;
        }

        private static object VersoOpenImageCommandSource(SerieAlbumDetailPageViewModel viewModel) => viewModel;

        /// <summary>
        /// Board is the third direct image property; it gives (null, false) only when the view
        /// model itself is null.
        /// </summary>
        private static (string, bool) GetBoard(SerieAlbumDetailPageViewModel viewModel)
        {
            if (viewModel != null)
            {
                return (viewModel.Board, true);
            }
            return default;
        }

        /// <summary>
        /// Sets Board on the view model; a null view model makes this a no-op.
        /// </summary>
        private static void SetBoard(SerieAlbumDetailPageViewModel viewModel, string value)
        {
            if (viewModel != null)
            {
                viewModel.Board = value;
                return;
            }
        }

        private static object BoardSource(SerieAlbumDetailPageViewModel viewModel) => viewModel;

        /// <summary>
        /// Again returns the shared OpenImageCommand, for the board image.
        /// </summary>
        private static (Prism.Commands.DelegateCommand<string>, bool) GetBoardOpenImageCommand(SerieAlbumDetailPageViewModel viewModel)
        {
            if (viewModel != null)
            {
                return (viewModel.OpenImageCommand, true);
            }
            return default;
        }

        private static object BoardOpenImageCommandSource(SerieAlbumDetailPageViewModel viewModel) => viewModel;

        /// <summary>
        /// Summary is read from the AlbumGeneric inside BelAlbum, using the same three-link route
        /// as Editor, Format and Comment.
        /// </summary>
        private static (string, bool) GetSummary(SerieAlbumDetailPageViewModel viewModel)
        {
            object current = viewModel;
            if (viewModel != null)
            {
                current = (current as SerieAlbumDetailPageViewModel).Album;
                if (current != null)
                {
                    current = (current as BelAlbum).Album;
                    if (current != null)
                    {
                        return ((current as AlbumGeneric).Summary, true);
                    }
                }
            }
            return default;
        }

        /// <summary>
        /// Sets Summary only when the view model, its BelAlbum and that album's AlbumGeneric all
        /// exist.
        /// </summary>
        private static void SetSummary(SerieAlbumDetailPageViewModel viewModel, string value)
        {
            object current = viewModel;
            if (viewModel != null)
            {
                current = (current as SerieAlbumDetailPageViewModel).Album;
                if (current != null)
                {
                    current = (current as BelAlbum).Album;
                    if (current != null)
                    {
                        (current as AlbumGeneric).Summary = value;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// SummarySource and SummaryAlbum return the view model and its BelAlbum, the first two
        /// objects of the Summary path.
        /// </summary>
        private static object SummarySource(SerieAlbumDetailPageViewModel viewModel) => viewModel;

        /// <summary>
        /// Throws when viewModel is null, as it reads Album without a check.
        /// </summary>
        private static object SummaryAlbum(SerieAlbumDetailPageViewModel viewModel) => viewModel.Album;
    }
}
