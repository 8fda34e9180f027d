using System.Net.Http;
using System.Threading.Tasks;
using Lorvinix.Mobile.ViewModels;

namespace Lorvinix.Flashcards.Core
{
	/// <summary>
	/// A card on screen, front or back up. The view flips it (<see cref="FlippingCard"/> half way through the
	/// animation) and moves on when <see cref="AnimateToNextCardProperty"/> is raised; the pronunciation is
	/// fetched into <see cref="AudioBuffer"/>.
	/// </summary>
	public abstract class CardViewModel : ViewModelBase
	{
		public const string AnimateToNextCardProperty = "AnimateToNextCard";
		public const string FrontIsShowingProperty = "FrontIsShowing";
		public const string CardFontProperty = "CardFont";
		public const string AudioUrlProperty = "AudioUrl";
		public const string AudioBufferProperty = "AudioBuffer";

		public bool FrontIsShowing
		{
			get { return m_frontIsShowing; }
			set { SetPropertyField(FrontIsShowingProperty, value, ref m_frontIsShowing); }
		}

		public string Front
		{
			get { return m_front; }
			protected set { SetPropertyField(nameof(Front), value, ref m_front); }
		}

		public string Back
		{
			get { return m_back; }
			protected set { SetPropertyField(nameof(Back), value, ref m_back); }
		}

		public string AudioUrl
		{
			get { return m_audioUrl; }
			protected set { SetPropertyField(AudioUrlProperty, value, ref m_audioUrl); }
		}

		public byte[] AudioBuffer
		{
			get { return m_audioBuffer; }
			private set { SetPropertyField(AudioBufferProperty, value, ref m_audioBuffer); }
		}

		public void FlippingCard()
		{
			FrontIsShowing = !FrontIsShowing;
		}

		/// <summary>
		/// Fetches the card's pronunciation; nothing when it has none.
		/// </summary>
		public async Task LoadAudio()
		{
			string url = AudioUrl;
			if (string.IsNullOrEmpty(url))
				return;
			using (var client = new HttpClient())
				AudioBuffer = await client.GetByteArrayAsync(url).ConfigureAwait(false);
		}

		/// <summary>
		/// Shows a card front up.
		/// </summary>
		protected void ShowCard(string front, string back, string audioUrl)
		{
			Front = front;
			Back = back;
			m_audioBuffer = null;
			AudioUrl = audioUrl;
			FrontIsShowing = true;
		}

		/// <summary>
		/// The view draws the card it showed into its "previous" views (on the side it showed) and slides it away.
		/// </summary>
		protected void RaiseAnimateToNextCard()
		{
			RaisePropertyChanged(AnimateToNextCardProperty);
			FrontIsShowing = true;
		}

		private bool m_frontIsShowing = true;
		private string m_front;
		private string m_back;
		private string m_audioUrl;
		private byte[] m_audioBuffer;
	}
}
