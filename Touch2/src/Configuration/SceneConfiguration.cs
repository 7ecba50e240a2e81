namespace Configuration
{
    /// <summary>
    /// The scene module: one bus object per scene channel and, for every scene, one value per
    /// channel (aclScenes[scene][channel]).
    /// </summary>
    public class SceneConfiguration : InteractionUnit
    {
        /// <summary>
        /// A scene channel: its bus object and the width of its value.
        /// </summary>
        public class SceneValueObject : InteractionUnit
        {
            public SceneValueType enSceneValueType;
        }

        /// <summary>
        /// The value of one channel in one scene; the field that matches the channel's value type
        /// is the one in use.
        /// </summary>
        public class SceneValue
        {
            public SceneValue1Bit enSceneValue1Bit;
            public SceneValue8Bit enSceneValue8Bit;
        }

        public SceneMode enSceneMode;
        public byte bSceneDelay;
        public SceneCallRemote enSceneCallRemote;
        public SceneValueObject[] aclSceneValueObjects;
        public SceneValue[][] aclScenes;

        public SceneConfiguration()
        {
            aclSceneValueObjects = new SceneValueObject[0];
            aclScenes = new SceneValue[0][];
        }
    }
}
