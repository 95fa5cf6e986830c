/*
 * Holds one set of string, integer and boolean options, each in a private field behind a property.
 * Most setters check the incoming value and throw before assigning it, so a rejected value leaves
 * the previous one in place, and callers must catch. Id throws ArgumentOutOfRangeException; every
 * other checked setter throws a plain Exception. Checks run only on assignment, so a new instance
 * holds 0, null and false. For example, SizeX starts at 0 even though its setter refuses anything
 * under 50.
 */
using System;

namespace BralaRa._3
{
    public class ClassArgumentos
    {
        /// <summary>
        /// Fields start at their default values and change only when a setter's check passes.
        /// </summary>
        private int _id;
        private string _name;
        private string _login;
        private string _pass;
        private int _posX;
        private int _posY;
        private int _sizeX;
        private int _sizeY;
        private int _adjX;
        private int _adjY;
        private int _pointX;
        private int _pointY;
        private int _pointW;
        private int _pointH;
        private int _quality;
        private bool _border;
        private bool _topMost;
        private bool _repeat;
        private bool _autorun;
        private string _command;
        private string _extra;
        private string _url;
        private string _carrossel;
        private int _transicao;


        /// <summary>
        /// 1 is the lowest accepted Id. 0 and negative values throw, and the exception names the
        /// parameter "Id".
        /// </summary>
        public int Id
        {
            set
            {
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("Id", "Classe Ajustes - Valor menor q 1");
                }
                _id = value;
            }
            get { return _id; }
        }
        /// <summary>
        /// Null or "" throws. A string of spaces passes, since only IsNullOrEmpty is tested.
        /// </summary>
        public string Name
        {
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new Exception("Trecho Vazio! - Informe um nome de identificação para o ajuste!");
                }
                _name = value;
            }
            get { return _name; }
        }
        /// <summary>
        /// Needs at least 4 characters: "abc" throws and "abcd" is stored. Null and "" fail the
        /// same test.
        /// </summary>
        public string Login
        {
            set
            {
                if (string.IsNullOrEmpty(value) || value.Length < 4)
                {
                    throw new Exception("Login inválido ou muito curto!");
                }
                _login = value;
            }
            get { return _login; }
        }
        /// <summary>
        /// Same check as Login but with a minimum of 8 characters, so a 7-character value throws.
        /// </summary>
        public string Pass
        {
            set
            {
                if (string.IsNullOrEmpty(value) || value.Length < 8)
                {
                    throw new Exception("Senha inválida ou muito curta!");
                }
                _pass = value;
            }
            get { return _pass; }
        }
        /// <summary>
        /// PosX and PosY accept zero; only negative values throw.
        /// </summary>
        public int PosX
        {
            set
            {
                if (value < 0)
                {
                    throw new Exception("A posição X de deslocamento da janela não pode ser negativa!");
                }
                _posX = value;
            }
            get { return _posX; }
        }
        public int PosY
        {
            set
            {
                if (value < 0)
                {
                    throw new Exception("A posição Y de deslocamento da janela não pode ser negativa!");
                }
                _posY = value;
            }
            get { return _posY; }
        }
        /// <summary>
        /// SizeX and SizeY accept 50 and above, and 49 throws. No upper bound is checked.
        /// </summary>
        public int SizeX
        {
            set
            {
                if (value < 50)
                {
                    throw new Exception("O tamanho X Largura era pequeno!");
                }
                _sizeX = value;
            }
            get { return _sizeX; }
        }
        public int SizeY
        {
            set
            {
                if (value < 50)
                {
                    throw new Exception("O tamanho Y Altura está pequena!");
                }
                _sizeY = value;
            }
            get { return _sizeY; }
        }
        /// <summary>
        /// AdjX and AdjY must lie in 1..50 inclusive, so 0 and 51 both throw, although 0 passes the
        /// PosX and PointX setters.
        /// </summary>
        public int AdjX
        {
            set
            {
                if (value < 1 || value > 50)
                {
                    throw new Exception("O ajuste X de sobreposição deve estar entre 1 e 50 pixels!");
                }
                _adjX = value;
            }
            get { return _adjX; }
        }
        public int AdjY
        {
            set
            {
                if (value < 1 || value > 50)
                {
                    throw new Exception("O ajuste Y de sobreposição deve estar entre 1 e 50 pixels!");
                }
                _adjY = value;
            }
            get { return _adjY; }
        }
        /// <summary>
        /// PointX, PointY, PointW and PointH reject only negative values; 0 is accepted.
        /// </summary>
        public int PointX
        {
            set
            {
                if (value < 0)
                {
                    throw new Exception("A posição X de sobreposição da janela não pode ser negativa!");
                }
                _pointX = value;
            }
            get { return _pointX; }
        }
        public int PointY
        {
            set
            {
                if (value < 0)
                {
                    throw new Exception("A posição Y de sobreposição da janela não pode ser negativa!");
                }
                _pointY = value;
            }
            get { return _pointY; }
        }
        public int PointW
        {
            set
            {
                if (value < 0)
                {
                    throw new Exception("O ajuste de sobreposição Width da janela não pode ser negativa!");
                }
                _pointW = value;
            }
            get { return _pointW; }
        }
        public int PointH
        {
            set
            {
                if (value < 0)
                {
                    throw new Exception("O ajuste de sobreposição Height da janela não pode ser negativa!");
                }
                _pointH = value;
            }
            get { return _pointH; }
        }
        /// <summary>
        /// Both ends of the range are allowed: 0 and 100 pass, while -1 and 101 throw.
        /// </summary>
        public int Quality
        {
            set
            {
                if (value < 0 || value > 100)
                {
                    throw new Exception("A Qualidade deve estar entre 0 e 100!");
                }
                _quality = value;
            }
            get { return _quality; }
        }
        /// <summary>
        /// From here on, every setter except Extra stores its value without a check.
        /// </summary>
        public bool Border
        {
            set { _border = value; }
            get { return _border; }
        }
        public bool TopMost
        {
            set { _topMost = value; }
            get { return _topMost; }
        }
        public bool Repeat
        {
            set { _repeat = value; }
            get { return _repeat; }
        }
        public bool Autorun
        {
            set { _autorun = value; }
            get { return _autorun; }
        }
        /// <summary>
        /// Command accepts null or "".
        /// </summary>
        public string Command
        {
            set { _command = value; }
            get { return _command; }
        }
        /// <summary>
        /// Rejects null and "" in the same way as Name, with its own message.
        /// </summary>
        public string Extra
        {
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new Exception("Trecho Vazio! - Favor informar o trecho para leitura!");
                }
                _extra = value;
            }
            get { return _extra; }
        }
        public string Url
        {
            set { _url = value; }
            get { return _url; }
        }
        /// <summary>
        /// Carrossel, like Url, accepts null or empty text.
        /// </summary>
        public string Carrossel
        {
            set { _carrossel = value; }
            get { return _carrossel; }
        }
        /// <summary>
        /// Any int is stored, including negative values.
        /// </summary>
        public int Transicao
        {
            set { _transicao = value; }
            get { return _transicao; }
        }

    }
}
