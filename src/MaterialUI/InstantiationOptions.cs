namespace MaterialUI
{
    /// <summary>
    /// Options to be passed in when instantiating a MaterialUI prefab.
    /// </summary>
    public enum InstantiationOptions
    {
        /// <summary>
        /// These are plain sequential values 0 to 13, not flags. For example, Label (1) | Icon (2)
        /// gives 3, which is Raised.
        /// </summary>
        None,
        /// <summary>
        /// Instantiates with Label sub-component.
        /// </summary>
        Label,
        /// <summary>
        /// Instantiates with Icon sub-component.
        /// </summary>
        Icon,

        /// <summary>
        /// Instantiates a raised button.
        /// </summary>
        Raised,
        /// <summary>
        /// Instantiates a mini toggle button.
        /// </summary>
        Mini,

        /// <summary>
        /// Instantiates with Content sub-component.
        /// </summary>
        HasContent,
        /// <summary>
        /// This instantiation option is not meant to be used when calling Instantiate, and is used internally.
        /// </summary>
        HasDropdown,
        /// <summary>
        /// Instantiates with InputField sub-component.
        /// </summary>
        HasInputField,

        /// <summary>
        /// Instantiates with steps enabled.
        /// </summary>
        Discrete,
        /// <summary>
        /// Instantiates a light slider.
        /// </summary>
        Light,
        /// <summary>
        /// Instantiates a vertical slider.
        /// </summary>
        Vertical,
        /// <summary>
        /// Instantiates a fitted slider.
        /// </summary>
        Fitted,

        /// <summary>
        /// 水平
        /// </summary>
        HasLayoutHorizontal,
        /// <summary>
        /// 垂直
        /// </summary>
        HasLayoutVertical,
    }
}
