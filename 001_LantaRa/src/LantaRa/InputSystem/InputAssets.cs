using UnityEngine;
using InControl;

namespace LantaRa.InputSystem
{
    /// <summary>
    /// The game's default Commands and Settings assets, as the input module is given them: which keys, mouse
    /// buttons and pad controls give which command, and which commands each input type sends.
    /// </summary>
    public static class InputAssets
    {
        #region Methods
        /// <summary>
        /// Arrows or WASD walk (UP/DOWN/LEFT/RIGHT), Space jumps; the left mouse button (and a finger) is the touch
        /// stick and, as press and release, the god state's DOWN and UP; on a pad the left stick walks, the right
        /// stick moves the map or turns the earth, Action1 jumps (DOWN and UP in the god state), Start pauses (Options
        /// on a PS4 pad).
        /// </summary>
        public static Commands CreateCommands()
        {
            Commands oCommands = ScriptableObject.CreateInstance<Commands>();
            oCommands.m_aoCommands = new Commands.CommandToKeyAndKeyCode[]
            {
                Command(eInputCommand.UP, new KeyCode[] { KeyCode.UpArrow, KeyCode.W, KeyCode.Mouse0 }, InputControlType.Action1),
                Command(eInputCommand.DOWN, new KeyCode[] { KeyCode.DownArrow, KeyCode.S, KeyCode.Mouse0 }, InputControlType.Action1),
                Command(eInputCommand.LEFT, new KeyCode[] { KeyCode.LeftArrow, KeyCode.A }),
                Command(eInputCommand.RIGHT, new KeyCode[] { KeyCode.RightArrow, KeyCode.D }),
                Command(eInputCommand.JUMP, new KeyCode[] { KeyCode.Space }, InputControlType.Action1),
                Command(eInputCommand.PAUSE, new KeyCode[0], InputControlType.Start, InputControlType.Options),
                Command(eInputCommand.LEFT_STICK, new KeyCode[0], InputControlType.LeftStickX, InputControlType.LeftStickY),
                Command(eInputCommand.RIGHT_STICK, new KeyCode[0], InputControlType.RightStickX, InputControlType.RightStickY),
                Command(eInputCommand.TOUCH_VIRTUAL_STICK, new KeyCode[] { KeyCode.Mouse0 })
            };
            return oCommands;
        }

        /// <summary>
        /// DOWN and UP for the commands the game listens to on press and release, TAPUP for a short UP without a
        /// flick, STICK for both sticks.
        /// </summary>
        public static Settings CreateSettings()
        {
            Settings oSettings = ScriptableObject.CreateInstance<Settings>();
            oSettings.m_aoDownSettings = new BaseSetting[]
            {
                Setting<BaseSetting>(eInputCommand.UP), Setting<BaseSetting>(eInputCommand.DOWN), Setting<BaseSetting>(eInputCommand.LEFT),
                Setting<BaseSetting>(eInputCommand.RIGHT), Setting<BaseSetting>(eInputCommand.JUMP), Setting<BaseSetting>(eInputCommand.PAUSE),
                Setting<BaseSetting>(eInputCommand.TOUCH_VIRTUAL_STICK)
            };
            oSettings.m_aoUpSettings = new BaseSetting[]
            {
                Setting<BaseSetting>(eInputCommand.UP), Setting<BaseSetting>(eInputCommand.DOWN), Setting<BaseSetting>(eInputCommand.LEFT),
                Setting<BaseSetting>(eInputCommand.RIGHT), Setting<BaseSetting>(eInputCommand.TOUCH_VIRTUAL_STICK)
            };
            oSettings.m_aoTapUpSettings = new TapUpSetting[] { Setting<TapUpSetting>(eInputCommand.UP) };
            oSettings.m_aoFlickSettings = new FlickSetting[] { Setting<FlickSetting>(eInputCommand.UP) };
            oSettings.m_aoStickSettings = new BaseSetting[] { Setting<BaseSetting>(eInputCommand.LEFT_STICK), Setting<BaseSetting>(eInputCommand.RIGHT_STICK) };
            return oSettings;
        }

        private static Commands.CommandToKeyAndKeyCode Command(eInputCommand eCommand, KeyCode[] aeKeyCodes, params InputControlType[] aeStandardizedKeys)
        {
            Commands.CommandToKeyAndKeyCode oCommand = new Commands.CommandToKeyAndKeyCode();
            oCommand.m_eCommand = eCommand;
            oCommand.m_aeKeyCode = aeKeyCodes;
            oCommand.m_aeStandardizedKey = aeStandardizedKeys;
            return oCommand;
        }

        /// <summary>
        /// A setting of the command with the class's default values (tap time 0.5 s; flick 0.6 screens a second over
        /// at least 0.05 of the screen, checked at release).
        /// </summary>
        private static T Setting<T>(eInputCommand eCommand) where T : BaseSetting, new()
        {
            T oSetting = new T();
            oSetting.m_sName = eCommand.ToString();
            oSetting.m_eCommand = eCommand;
            return oSetting;
        }
        #endregion
    }
}
