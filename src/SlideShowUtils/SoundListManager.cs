/*
 * Plays a project's sound files one after another through a MediaElement. Setting CurrentItemIndex
 * loads a file, and both MediaOpened and the State setter apply the current play or pause state.
 * MediaEnded moves to the next file, or back to the first when AutoRepeat is on.
 */
namespace SlideShowUtils
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    using SlideShowProject;

    public class SoundListManager
    {
        public enum State { Paused, Playing }

        // Constructors
        public SoundListManager(MediaElement AMediaElement, SoundProperties ASoundProperties)
        {
            MediaElement = AMediaElement;
            // Manual mode is what lets the Play and Pause calls control playback.
            MediaElement.LoadedBehavior = MediaState.Manual;
            MediaElement.MediaOpened += MediaElement_MediaOpened;
            MediaElement.MediaEnded += MediaElement_MediaEnded;
            SoundProperties = ASoundProperties;
            // The field starts at −1, so this differs and loads the first file; with an empty list
            // nothing is loaded. The state starts as Paused, its first value.
            CurrentItemIndex = 0;
        }

        // Member access methods
        public void Play()
        {
            CurrentState = State.Playing;
        }

        public void Pause()
        {
            CurrentState = State.Paused;
        }

        private void UpdateMediaElementState()
        {
            switch (CurrentState)
            {
                case State.Paused: MediaElement.Pause(); break;
                case State.Playing: MediaElement.Play(); break;
            }
        }

        // Event handler
        void MediaElement_MediaOpened(object sender, EventArgs args)
        {
            // A new source opens asynchronously, so the state is applied again once it is ready.
            UpdateMediaElementState();
        }

        void MediaElement_MediaEnded(object sender, EventArgs args)
        {
            if (CurrentItemIndex < SoundProperties.SoundList.Count - 1)
                CurrentItemIndex++;
            else
            {
                // At the last file without AutoRepeat nothing changes and playback stays ended.
                // With a single file, 0 equals the current index, so the file rewinds instead of
                // reloading.
                if (SoundProperties.AutoRepeat)
                    CurrentItemIndex = 0;
            }
        }

        // Properties
        public State CurrentState { 
            get { 
                return state; 
            } 
            set {
                state = value;
                UpdateMediaElementState();
            }
        }

        private int CurrentItemIndex { 
            get { return currentItemIndex; } 
            set
            {
                // Setting the current index again rewinds it, and values outside the list are
                // ignored; in every case the state is reapplied below.
                if (currentItemIndex == value)
                {   // Reset current item to index to its start
                    MediaElement.Position = TimeSpan.Zero;
                }
                else if ((value >= 0) && (value < SoundProperties.SoundList.Count))
                {
                    currentItemIndex = value;
                    var filePath = SoundProperties.SoundList[value].FilePath;
                    MediaElement.Source = new Uri(BraraVel.Utils.FixPath(filePath), UriKind.RelativeOrAbsolute);
                }
                UpdateMediaElementState();
            }
        }

        // Fields
        private MediaElement MediaElement;
        private SoundProperties SoundProperties;
        private State state;
        private int currentItemIndex = -1;
    }
}
