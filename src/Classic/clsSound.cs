/*
 * Plays a single click effect from a wave file in a sound folder beside the executable, but only
 * when sound is switched on and that file exists.
 */
using System.IO;
using System.Media;
using System.Reflection;

namespace TowersOfHanoi
{
    public class clsSound
    {
        /// <summary>
        /// Directory of the executing assembly's first module, resolved once and shared by all
        /// instances.
        /// </summary>
        private static string fxpath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);

        private bool soundEnabled;
        
        /// <summary>
        /// The player is created even when the file is missing. FxAvailable, set in the
        /// constructor, is what keeps Play from being reached in that case.
        /// </summary>
        private SoundPlayer sndFx = new SoundPlayer(fxpath + @"\sound\pop.wav");
        private bool FxAvailable = false;
        public clsSound(bool enabled)
        {
            soundEnabled = enabled;
            if (File.Exists(fxpath + @"\sound\pop.wav")) FxAvailable = true;
        }

        public void stopAllSounds()
        {
            if (soundEnabled)
            {
            }
        }

        public void clickSound()
        {
            if (soundEnabled && FxAvailable)
            {
                // SoundPlayer.Play returns without waiting for the sound to finish.
                sndFx.Play();
            }
        }
    }
}
