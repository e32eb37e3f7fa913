/// <summary>
    /// The axis or axises of movement of the joystick.
    /// </summary>
    public enum AxisOptions
    {
        // Both horizontal and vertical movement of the joystick.
        Both,
        // Only horizontal movement.
        Horizontal,
        // Only vertical movement.
        Vertical
    }
