using Xamarin.Forms;

namespace EvroTro.Effects
{
	public class UnderlineLabelTextEffect : RoutingEffect
    {
        /// <summary>
        /// Resolves to "EvroTro.UnderlineLabelTextEffect"; a platform effect must be exported
        /// under exactly this id.
        /// </summary>
        public const string EffectId = Effects.ResolutionGroupName + "." + nameof(UnderlineLabelTextEffect);

        public UnderlineLabelTextEffect() : base(EffectId)
        {
        }
    }
}
