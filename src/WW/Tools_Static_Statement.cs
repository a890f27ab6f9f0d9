/*
 * Shared static chat UI settings: a page maximum of 12 and two parallel five-entry label arrays,
 * one for buttons and one spaced form for details.
 */
namespace WW {
    public class tools_Static_Statement {

        private static int sever_single_page_number_Max = 12;

        public static int Sever_single_page_number_Max
        {
            get { return tools_Static_Statement.sever_single_page_number_Max; }
            set { tools_Static_Statement.sever_single_page_number_Max = value; }
        }

        private static string[] button_Name = new string[] {"世界频道", "当前频道", "帮派频道", "队伍频道", "系统频道"};

        /// <summary>
        /// The arrays are returned by reference, so editing an element changes it for every caller.
        /// Both arrays should keep the same order by index.
        /// </summary>
        public static string[] Button_Name
        {
            get { return tools_Static_Statement.button_Name; }
            set { tools_Static_Statement.button_Name = value; }
        }

        private static string[] details_chat_button_Name = new string[] { "世 界", "当 前", "帮 派", "队 伍", "系 统" };

        public static string[] Details_chat_button_Name
        {
            get { return tools_Static_Statement.details_chat_button_Name; }
            set { tools_Static_Statement.details_chat_button_Name = value; }
        }

    }
}
