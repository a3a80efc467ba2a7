using Microsoft.Xna.Framework.Audio;

namespace PathOfKingArthur
{
    /// <summary>
    /// Wraps a SoundEffectInstance so a restart is split in two: Stop happens now, and Play happens
    /// on the next Update.
    /// </summary>
    class Sound
    {
        private SoundEffectInstance instance;
        private bool restart;

        public Sound(SoundEffectInstance i)
        {
            this.instance = i;
            this.restart = false;
        }
        /// <summary>
        /// Determines if the sound is playing or restarting because of Stop was called after Play had been called
        /// </summary>
        /// <returns>True if the sound is playing or going to restart after update is called</returns>
        public bool PlayingOrRestarting()
        {
            return this.State == SoundState.Playing || this.restart;
        }
        public void Update()
        {
            // A pending restart is played here, so Update must be called every frame.
            if (this.restart)
            {
                this.instance.Play();
                this.restart = false;
            }
        }
        public void Play()
        {
            this.instance.Play();
        }
        /// <summary>
        /// Stops and plays the sound after a call to update
        /// </summary>
        public void Restart()
        {
            this.instance.Stop();
            this.restart = true;
        }
        public void Stop()
        {
            // Clearing the flag also cancels a pending restart, so a later Update won't replay the
            // sound.
            this.instance.Stop();
            this.restart = false;
        }
        #region Properties
        public SoundState State
        {
            get
            {
                return this.instance.State;
            }
        }
        public float Volume
        {
            get
            {
                return this.instance.Volume;
            }
            set
            {
                this.instance.Volume = value;
            }
        }
        public bool IsLooped
        {
            get
            {
                return this.instance.IsLooped;
            }
            set
            {
                this.instance.IsLooped = value;
            }
        }
        #endregion
    }
}
