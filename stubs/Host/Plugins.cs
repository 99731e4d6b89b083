// Stand-in for Xamarin.FFImageLoading.Forms and Plugin.Share (no packages served here): a cached image is an image; a share is recorded and printed.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public static readonly BindableProperty CacheDurationProperty = Prop<CachedImage, TimeSpan?>(nameof(CacheDuration));
        public static readonly BindableProperty DownsampleToViewSizeProperty = Prop<CachedImage, bool>(nameof(DownsampleToViewSize));

        public TimeSpan? CacheDuration { get => Read<TimeSpan?>(CacheDurationProperty); set => SetValue(CacheDurationProperty, value); }
        public bool DownsampleToViewSize { get => Read<bool>(DownsampleToViewSizeProperty); set => SetValue(DownsampleToViewSizeProperty, value); }
    }
}

namespace FFImageLoading.Transformations
{
    public class CircleTransformation { }
}

namespace Plugin.Share.Abstractions
{
    public class ShareMessage
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string Url { get; set; }
    }

    public interface IShare
    {
        Task<bool> Share(ShareMessage message);
    }
}

namespace Plugin.Share
{
    using Plugin.Share.Abstractions;

    public static class CrossShare
    {
        public static IShare Current { get; } = new ShareImplementation();

        sealed class ShareImplementation : IShare
        {
            /// <summary>
            /// Only records the title, text and url through ConsoleHost and always reports success,
            /// where Plugin.Share opens the platform share sheet and reports what the user did.
            /// </summary>
            public Task<bool> Share(ShareMessage message)
            {
                ConsoleHost.Record($"share: {message.Title} | {message.Text} | {message.Url}");
                return Task.FromResult(true);
            }
        }
    }
}
