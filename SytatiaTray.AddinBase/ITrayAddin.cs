using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media.Imaging;
using Autofac;
using JetBrains.Annotations;

namespace SytatiaTray.AddinBase {
	
	public abstract class TrayAddinSettings {
      public const double TrayWidth = 460d;
      public const double TrayHeight = 350d;
    }

   public class TrayIconAnimation {

      public List<BitmapImage> AnimationFrames { get; set; }
      public int FrameMilliseconds { get; set; }

      #region python interface

      [UsedImplicitly]
      public TrayIconAnimation() {
      }

      #endregion


   }

   public class TrayIconAnimationBuilder {

      private readonly List<string> _frameUris;
      private int _frameMilliseconds;

      #region python interface

      [UsedImplicitly]
      public TrayIconAnimationBuilder() {
         _frameMilliseconds = 100;
         _frameUris = new List<string>();
      }

      [UsedImplicitly]
      public TrayIconAnimationBuilder AddFrame(string uri) {
         _frameUris.Add(uri);
         return this;
      }

      [UsedImplicitly]
      public TrayIconAnimationBuilder SetFrameMilliseconds(int frameMilliseconds) {
         if (frameMilliseconds <= 0) {
            throw new System.ArgumentException("Value has to be greater than 0", nameof(frameMilliseconds));
         }
         _frameMilliseconds = frameMilliseconds;
         return this;
      }

      [UsedImplicitly]
      public TrayIconAnimation Build() {
         return new TrayIconAnimation {
            FrameMilliseconds = _frameMilliseconds,
            AnimationFrames = _frameUris.Select(uri => new BitmapImage(new System.Uri(uri))).ToList()
         };
      }

      #endregion
   }

   /// <summary>
	/// An addin for drawing stuff in the tray.
	/// </summary>
	public interface ITrayAddin : INotifyPropertyChanged {
		#region interface for python 
	
		/// <summary>
		/// The (animated) icon that is shown in the tray.
		/// </summary>
		TrayIconAnimation Icon { get; }

		/// <summary>
		/// The tray's menu label
		/// </summary>
		string Label { get; }

		/// <summary>
		/// The tray icons tooltip.
		/// </summary>
		string TrayTooltip { get; }

		/// <summary>
		/// The tray windows presented content.
		/// </summary>
		System.Windows.Controls.UserControl UserControl { get; }


		/// <summary>
		/// Registers all addin classes to the containers builder.
		/// </summary>
		/// <returns>container builder with registered types</returns>
		ContainerBuilder GetContainerBuilder();



		/// <summary>
		/// The core calls this as soon as all addins are initialized
		/// and their types are resolved.
		/// </summary>
		void OnInitialize(Autofac.IContainer container);


		/// <summary>
		/// Called when lextray is going to be shut down.
		/// </summary>
		void OnFinish();

		#endregion

	}
}
