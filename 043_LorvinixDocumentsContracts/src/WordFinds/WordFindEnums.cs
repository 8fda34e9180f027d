namespace Lorvinix.Documents.Contracts.WordFinds {
    /// <summary>
    /// How the words to find are listed beside the grid.
    /// </summary>
    public enum WordFindDisplay {
        WordList,
        Grouped,
    }

    /// <summary>
    /// The size of a word find's grid.
    /// </summary>
    public enum WordFindSize {
        Small,
        Medium,
        Large,
    }

    /// <summary>
    /// The direction in which a word runs through the grid.
    /// </summary>
    public enum WordDirection {
        Right,
        Left,
        Down,
        Up,
        DownRight,
        DownLeft,
        UpRight,
        UpLeft,
    }

    /// <summary>
    /// The angle of a word in the grid, in degrees; the number is the angle.
    /// </summary>
    public enum WordAngle {
        Degrees0 = 0,
        Degrees45 = 45,
        Degrees90 = 90,
        Degrees135 = 135,
        Degrees180 = 180,
        Degrees225 = 225,
        Degrees270 = 270,
        Degrees315 = 315,
    }
}
