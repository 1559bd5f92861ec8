/*
 * Stores four public string fields, set together by a static factory or one by one later.
 */
using lib_00;
using lib_q;

namespace lib_r
{
    public class serv3
    {
        /// <summary>
        /// Copies each argument as given, so a null argument replaces the empty-string default.
        /// </summary>
        public static serv3 nvo(string num2, string nom2, string ip2, string tipo2)
        {
            serv3 b = new serv3();
            b.num = num2;
            b.nom = nom2;
            b.ip = ip2;
            b.tipo = tipo2;
            return b;
        }

        //CAMPOS
        public string num = "";
        public string nom = "";
        public string ip = "";
        public string tipo = "";
    }
}
