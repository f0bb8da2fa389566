using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
namespace Autodesk.UIModel
{
	class DisabledShaderEffect : ShaderEffect
	{
		public DisabledShaderEffect()
		{
			// The compiled shader is loaded as a component resource of this assembly.
			var shader = new System.Uri(@"/AdUIModel;component/Resources/DisabledElement.ps", System.UriKind.Relative);
			var pixelShader = new System.Windows.Media.Effects.PixelShader();
			pixelShader.UriSource = shader;
			PixelShader = pixelShader;

			// Update each DependencyProperty that's registered with a shader register. This
			// is needed to ensure the shader gets sent the proper default value.
			UpdateShaderValue(InputProperty);
		}
		public Brush Input
		{
			get { return (Brush)GetValue(InputProperty); }
			set { SetValue(InputProperty, value); }
		}
		/// <summary>
		/// Sampler register 0 receives the rendered content of the element the effect is applied
		/// to.
		/// </summary>
		public static readonly DependencyProperty InputProperty = ShaderEffect.RegisterPixelShaderSamplerProperty("Input", typeof(DisabledShaderEffect), 0);
	}
	public static class ImageExtensions
	{
		public static bool CanPixelShaderWork
		{
			get
			{
				// True only if the hardware supports pixel shader version 2.0.
				if (!RenderCapability.IsPixelShaderVersionSupported(2, 0))
				{
					return false;
				}
				return true;
			}
		}
	}
}
