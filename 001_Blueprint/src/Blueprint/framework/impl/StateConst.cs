/*
 * Shared string constants: the "." that joins object and state ids, the config and main script
 * names, paired Chinese and English field names for trigger and state, an empty string and the ":"
 * package separator.
 */
namespace Blueprint.framework.impl
{
    public class StateConst
    {
        public const string STATE_SEPARATOR = ".";
        public const string FRAME_DOC_NAME = "BlueprintConfig";
        public const string MAIN_SCRIPT = "MainScript";

        public const string TRIGGER_VAR_1 = "激活触发";

        public const string TRIGGER_VAR_2 = "ActiveTrigger";

        public const string STATE_VAR_1 = "关联状态";

        public const string STATE_VAR_2 = "StateID";

        public const string EMPTY_STRING = "";

        public const string PACKAGE_SEPARATOR = ":";
    }
}
