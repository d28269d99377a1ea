/*
 * Builds in code the view for one opinion on the album detail page: a header with the creator name
 * and five star images, then the publish date, the comment and a thin grey separator. All text and
 * images come from bindings to the item's CreatorUser, Score, PublishDate and Comment. The star
 * converter is found by key, first in page resources, then in application resources.
 */
using Xamarin.Forms;
using FFImageLoading.Svg.Forms;

namespace BrisaTec.Core.Views.Album
{
	public partial class SearchAlbumDetailPage : ContentPage
	{
		private object LoadOpinionTemplate()
		{
			var layout = new StackLayout
			{
				Margin = new Thickness(10),
				BackgroundColor = Color.Transparent,
				Orientation = StackOrientation.Vertical
			};

			var header = new StackLayout
			{
				Orientation = StackOrientation.Horizontal
			};
			// Headless lets the header be left out of the native view tree, which reduces nesting.
			CompressedLayout.SetIsHeadless(header, true);

			var creatorLabel = new Label
			{
				FontAttributes = FontAttributes.Bold,
				TextColor = Color.Black
			};
			creatorLabel.SetBinding(Label.TextProperty, "CreatorUser");
			header.Children.Add(creatorLabel);

			var noteConverter = FindStaticResource("NoteToImageConverter") as IValueConverter;
			for (int star = 1; star <= 5; star++)
			{
				var starImage = new SvgCachedImage
				{
					BitmapOptimizations = true,
					DownsampleToViewSize = true,
					HeightRequest = 24,
					WidthRequest = 24
				};
				// Only the first star expands, so it pushes all five stars to the right end of the
				// header.
				if (star == 1)
				{
					starImage.HorizontalOptions = LayoutOptions.EndAndExpand;
				}
				// The same Score is bound five times, each with its position "1" to "5" as the
				// converter parameter.
				starImage.SetBinding(SvgCachedImage.SourceProperty,
					new Binding("Score", converter: noteConverter, converterParameter: star.ToString()));
				header.Children.Add(starImage);
			}
			layout.Children.Add(header);

			var dateLabel = new Label();
			dateLabel.SetBinding(Label.TextProperty,
				new Binding("PublishDate", stringFormat: "Le {0:dd/MM/yyyy} à {0:HH/mm/ss}"));
			layout.Children.Add(dateLabel);

			var commentLabel = new Label();
			commentLabel.SetBinding(Label.TextProperty, "Comment");
			layout.Children.Add(commentLabel);

			var separator = new BoxView
			{
				BackgroundColor = Color.FromRgb(224, 224, 224),
				HeightRequest = 1
			};
			layout.Children.Add(separator);

			return layout;
		}

		private object FindStaticResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value;
			}
			if (Application.Current != null && Application.Current.Resources != null
				&& Application.Current.Resources.TryGetValue(key, out value))
			{
				return value;
			}
			// With null, the star bindings run without a converter.
			return null;
		}
	}
}
