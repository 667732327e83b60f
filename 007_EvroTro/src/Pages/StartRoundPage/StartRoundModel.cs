/*
 * Holds a single ScenarioData.Tournament, exposed as a settable Round property.
 */
using EvroTro.Services;
using Xamarin.Forms;

namespace EvroTro.Pages.StartRoundPage
{
    public class StartRoundModel
    {
        public ScenarioData.Tournament Round { get; set; }
    }
}
