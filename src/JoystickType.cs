/// <summary>
    /// Describes the joystick type, can be changed by script at runtime for example for making a dynamic/floating joystick
    /// </summary>
    public enum JoystickType
    {
        /// <summary>
        /// A joystick fixed at a predefined location. The joystick will always appear at the set location and does not dissapear when the user's finger is lifted.
        /// </summary>
        Fixed,
        /// <summary>
        /// A floating joystick that will render at the touch start position. The joystick will disappear as soon as the user lifts his finger.
        /// </summary>
        Floating,
        /// <summary>
        /// A dynamic joystick at a predefined location. The joystick will temporarily appear at the user touch position and dissapear when the user lifts his finger.
        /// </summary>
        Dynamic
    }
