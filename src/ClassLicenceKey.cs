/*
 * Binds a product licence to the machine it runs on. It gathers processor, disk, operating-system
 * and up to three network-adapter identifiers into this object's properties. It then either sends
 * them, serialized and encrypted, to a licence server through AtivaLic, or writes them to a
 * user-chosen file through AtivaLicOffLine. A successful server reply goes through TrataResposta,
 * which stores the issued dates, status, client and key, records the expiry in the registry
 * through ClassReg, and then writes an AES-encrypted copy of this object to Licenca.lic. At
 * start-up ConfereLicenca reloads that file, takes the expiry and key from the registry, compares
 * the stored identifiers with freshly read hardware and checks the dates against a time read from
 * the web; all state lives on one instance, and each entry point calls GetAllHardware before
 * serializing or comparing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;
using System.Text.Json;

namespace BralaRa._3
{
    /// <summary>
    /// Serialized with System.Text.Json for the server upload, the offline file and the local
    /// licence file, so every public property below becomes a JSON field and also enters the
    /// property-by-property comparison in ConfereLicenca; adding a public property changes both the
    /// payload and that check.
    /// </summary>
    [Serializable]
    internal class ClassLicenceKey
    {
        /// <summary>
        /// Licence key; it is set by CalcularDigitoVerificador as a side effect, by the activation
        /// methods, by field 6 of an OK reply and by the registry entry read in ConfereLicenca.
        /// </summary>
        public string Chave { get; set; }
        public string Produto { get; set; }
        public string Versao { get; set; }
        public string ProcessorName { get; set; }
        public string ProcessorId { get; set; }
        public string DiskName { get; set; }
        public string DiskId { get; set; }
        public string MacAddressName01 { get; set; }
        public string MacAddressId01 { get; set; }
        public string MacAddressName02 { get; set; }
        public string MacAddressId02 { get; set; }
        public string MacAddressName03 { get; set; }
        public string MacAddressId03 { get; set; }
        public string SerialSO { get; set; }
        /// <summary>
        /// Filled from field 1 of an OK reply with DateTime.Parse; ConfereLicenca blocks the
        /// program when the web time is earlier than this.
        /// </summary>
        public DateTime DataEmissao { get; set; }
        /// <summary>
        /// Filled from field 2 of an OK reply, but ConfereLicenca replaces it with the expiry
        /// stored in the registry before comparing and checking dates.
        /// </summary>
        public DateTime DataExpiracao { get; set; }
        public string Cliente { get; set; }
        public string Projeto { get; set; }
        /// <summary>
        /// Taken from field 3 of an OK reply; the value 3 makes HojeOnline close the application
        /// when the web time cannot be fetched.
        /// </summary>
        public int Status { get; set; }
        public string ChaveAcesso { get; set; }
        /// <summary>
        /// Private, so System.Text.Json leaves it out of the JSON and GetType().GetProperties()
        /// leaves it out of the comparison loop in ConfereLicenca.
        /// </summary>
        private int ModuloNumber { get; set; }
        /// <summary>
        /// Set by EnviaDadosParaServidor only after serializing; because it is public, the next
        /// serialization of this object embeds the previous JSON as a string field.
        /// </summary>
        public string DadosLicJson { get; set; } // Propriedade para armazenar o JSON

        /// <summary>
        /// Sums the character codes of chave, reduces them modulo mod and maps the remainder to a
        /// digit or letter; chave and mod are also stored in Chave and ModuloNumber.
        /// </summary>
        public char CalcularDigitoVerificador(string chave, int mod)
        {
            try
            {
                Chave = chave;
                ModuloNumber = mod;

                // Example: chave "AB" with mod 36 gives 65 + 66 = 131, and 131 % 36 = 23.
                int r = chave.Sum(c => (int)c) % ModuloNumber;
                if (r < 10)
                    return (char)(48 + r);
                // Continuing the example, 23 is at least 10, so the result is 65 + 13 = 'N'; a
                // remainder of 7 would give '7'.
                return (char)(65 + (r - 10));
            }
            catch (Exception erro)
            {
                ClassUtils.MsgErro("Erro...", "Erro...", "Falha ao Obter Produto!", erro.Message + erro.StackTrace);
                // A space is returned when the sum fails, for example when chave is null or mod is
                // 0 and the modulo throws DivideByZeroException.
                return ' ';
            }
        }

        public void GetMAC()
        {
            // x counts only adapters with a non-empty physical address, so adapters without one do
            // not use up any of the three slots.
            int x = 0;
            try
            {
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    byte[] macAddress = nic.GetPhysicalAddress().GetAddressBytes();
                    if (macAddress.Length > 0)
                    {
                        var sb = new StringBuilder();
                        for (int i = 0; i < macAddress.Length; i++)
                        {
                            // Each byte becomes two uppercase hex digits joined by dashes, so
                            // bytes 0x00, 0x1A, 0xB2 become "00-1A-B2".
                            sb.Append(macAddress[i].ToString("X2"));
                            if (i != macAddress.Length - 1)
                            {
                                sb.Append("-");
                            }
                        }
                        // Slots are filled in the order GetAllNetworkInterfaces returns adapters;
                        // ConfereLicenca compares the name slots one by one, so a change in that
                        // order changes the result.
                        if (x == 0)
                        {
                            MacAddressName01 = nic.Name;
                            MacAddressId01 = sb.ToString();
                        }
                        if (x == 1)
                        {
                            MacAddressName02 = nic.Name;
                            MacAddressId02 = sb.ToString();
                        }
                        if (x == 2)
                        {
                            MacAddressName03 = nic.Name;
                            MacAddressId03 = sb.ToString();
                        }
                        x++;
                        // Stops after the third qualifying adapter; with fewer adapters the
                        // remaining slots keep their earlier values.
                        if (x > 2)
                            break;
                    }
                }
            }
            catch (Exception erro)
            {
                // On an exception, slots already filled keep their new values and later slots keep
                // their old ones.
                ClassUtils.MsgErro("Erro...", "Erro...", "Falha ao Obter MACAddress!", erro.Message + erro.StackTrace);
            }
        }

        public void GetProcessorID()
        {
            try
            {
                // Only the first Win32_Processor instance is used; the loop breaks after storing
                // its name and id.
                using (ManagementObjectCollection mbsList = new ManagementClass("Win32_Processor").GetInstances())
                {
                    foreach (ManagementObject cpu in mbsList)
                    {
                        // If either WMI property is null, ToString throws, the catch below reports
                        // it, and both properties stay unchanged.
                        string _Id = cpu.Properties["ProcessorId"].Value.ToString();
                        string _Name = cpu.Properties["Name"].Value.ToString();
                        ProcessorName = _Name;
                        ProcessorId = _Id;
                        break;
                    }
                }
            }
            catch (Exception erro)
            {
                ClassUtils.MsgErro("Erro...", "Erro...", "Falha ao Obter ProcessorID!", erro.Message + erro.StackTrace);
            }
        }

        public void GetHardDriveSerial()
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive"))
                {
                    foreach (ManagementObject wmi_HD in searcher.Get())
                    {
                        // Spaces are removed from the model and PNP device id, and ConfereLicenca
                        // compares them as exact strings, so stored and current values must be
                        // cleaned the same way.
                        DiskName = wmi_HD["Model"].ToString().Replace(" ", "");
                        DiskId = wmi_HD["PNPDeviceID"].ToString().Replace(" ", "");
                        break;
                    }
                }
            }
            catch (Exception erro)
            {
                ClassUtils.MsgErro("Erro...", "Erro...", "Falha ao Obter DiskId!", erro.Message + erro.StackTrace);
            }
        }

        public void GetSOSerial()
        {
            try
            {
                // The "@" key selects the single Win32_OperatingSystem instance, and its
                // SerialNumber is read directly without a search.
                string _Id = (string)new ManagementObject("Win32_OperatingSystem=@")["SerialNumber"];
                SerialSO = _Id;
            }
            catch (Exception erro)
            {
                ClassUtils.MsgErro("Erro...", "Erro...", "Falha ao Obter OperatingSystem Serial Number!", erro.Message + erro.StackTrace);
            }
        }

        /// <summary>
        /// Each Get method catches its own errors, so one failing source leaves only its own
        /// properties unchanged while the rest are still read.
        /// </summary>
        public void GetAllHardware()
        {
            try
            {
                Produto = ClassUtils.SoftNome();
                Versao = ClassUtils.SoftVersion();
                GetMAC();
                GetProcessorID();
                GetHardDriveSerial();
                GetSOSerial();
            }
            catch (Exception erro)
            {
                ClassUtils.MsgErro("Erro...", "Erro...", "Falha ao Obter Chave de Acesso!", erro.Message + erro.StackTrace);
            }
        }

        private string EnviaDadosParaServidor()
        {
            try
            {
                // Serializes every public property of this object; DadosLicJson at this point
                // still holds whatever it held before the call.
                string json = JsonSerializer.Serialize(this);
                DadosLicJson = json; // Armazena o JSON gerado

                // The payload is encrypted with ClassChamp.EncriptaPHP and then Base64-encoded,
                // and the server reply is undone in reverse order.
                string EncJS = ClassChamp.EncriptaPHP(DadosLicJson);

                // Codificar em Base64
                string EncODS = Base64Encode(EncJS);

                using (WebClient client = new WebClient())
                {
                    var data = new System.Collections.Specialized.NameValueCollection();
                    data["dados"] = EncODS;

                    // The endpoint comes from the BRALARA_URL_LICENCAS environment variable when
                    // it is set, or from the built-in default otherwise.
                    string url = Environment.GetEnvironmentVariable("BRALARA_URL_LICENCAS") ?? "https://licencas.example/cloud/apilicencas/recebejson.php";
                    byte[] response = client.UploadValues(url, data);
                    // The reply body is read as ASCII because it is expected to be Base64 text.
                    string respostaBase64 = System.Text.Encoding.ASCII.GetString(response);

                    // Desencriptar Resposta
                    string respostaDec = Base64Decode(respostaBase64);
                    // If Base64Decode fails it returns null, and the decrypted text is then
                    // expected to be empty, which leads to the decryption error below.
                    string resp = ClassChamp.DecriptaPHP(respostaDec);

                    if (!string.IsNullOrEmpty(resp))
                    {
                        TrataResposta(resp);
                    }
                    else
                    {
                        ClassUtils.MsgErro("Erro...", "Erro...", "Falha ao Descriptografar Resposta do Servidor!", "");
                    }
                }
                // Returns the JSON that was sent, not the server reply; the value TrataResposta
                // returns is discarded, and any exception yields null.
                return DadosLicJson;
            }
            catch (Exception erro)
            {
                ClassUtils.MsgErro("Erro...", "Erro...", "Falha ao Enviar/Receber Dados do Servidor!", erro.Message + erro.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Builds the same encrypted, Base64-encoded payload as the online path and writes it to a
        /// .lic file the user picks; cancelling the dialog writes nothing.
        /// </summary>
        private void SalvaDadosParaServidor()
        {
            try
            {
                string EncJS = ClassChamp.EncriptaPHP(System.Text.Json.JsonSerializer.Serialize(this));
                string EncODS = Base64Encode(EncJS);

                using (System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog())
                {
                    saveFileDialog.Filter = "Arquivos de Licença (*.lic)|*.lic";
                    saveFileDialog.FilterIndex = 2;

                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        File.WriteAllText(saveFileDialog.FileName, EncODS);
                    }
                }
            }
            catch (Exception erro)
            {
                ClassUtils.MsgErro("Erro...", "Erro...", "Falha ao Salvar Dados!", erro.Message + erro.StackTrace);
            }
        }

        /// <summary>
        /// Reads a reply of the form type@message, or OK@emission@expiry@status@client@project@key,
        /// and returns the reply, or null when it reported an error.
        /// </summary>
        public string TrataResposta(string respostaDec)
        {
            try
            {
                // A reply without an '@' leaves only one element, so reading index 1 throws, and
                // the catch below returns null.
                string[] respostaArray = respostaDec.Split('@');
                string tipoResposta = respostaArray[0];
                string msgResposta = respostaArray[1];
                // LIC? codes are matched by substring in a fixed order, and the first match wins;
                // a message containing both "EX" and "AT" is reported as expired.
                if (tipoResposta == "LIC?")
                {
                    if (msgResposta.Contains("NL"))
                    {
                        ClassUtils.MsgErro("Erro...", "Erro...", "Licença não encontrada!", "Entre em contato com o Suporte Técnico!");
                        return null;
                    }
                    if (msgResposta.Contains("EX"))
                    {
                        ClassUtils.MsgErro("Erro...", "Erro...", "Licença Expirada!", "Entre em contato com o Suporte Técnico!");
                        return null;
                    }
                    if (msgResposta.Contains("BK"))
                    {
                        ClassUtils.MsgErro("Erro...", "Erro...", "Licença Bloqueada!", "Entre em contato com o Suporte Técnico!");
                        return null;
                    }
                    if (msgResposta.Contains("AT"))
                    {
                        ClassUtils.MsgErro("Erro...", "Erro...", "Licença Ativada!", "Entre em contato com o Suporte Técnico!");
                        return null;
                    }
                    if (msgResposta.Contains("DU"))
                    {
                        ClassUtils.MsgErro("Erro...", "Erro...", "Licença Bloqueada!", "Entre em contato com o Suporte Técnico!");
                        return null;
                    }
                    if (msgResposta.Contains("CH"))
                    {
                        ClassUtils.MsgErro("Erro...", "Erro...", "Licença Chamada Duplicada!", "Entre em contato com o Suporte Técnico!");
                        return null;
                    }
                    if (msgResposta.Contains("PA"))
                    {
                        ClassUtils.MsgErro("Erro...", "Erro...", "Ainda há Licenças a Processar! " + msgResposta, "Aguarde mais alguns minutos e tente novamente...");
                        return null;
                    }
                    // IIS is tested before IS because any message containing "IIS" also contains
                    // "IS".
                    if (msgResposta.Contains("IIS"))
                    {
                        ClassUtils.MsgErro("Erro...", "Erro...", "Licença Já Instalada!", "Já existe um Equipamento com esta Licença...");
                        return null;
                    }
                    // An IS message reports an error only when it also contains COD? or IS2;
                    // otherwise it falls through and the reply is returned unchanged.
                    if (msgResposta.Contains("IS"))
                    {
                        if (msgResposta.Contains("COD?"))
                        {
                            ClassUtils.MsgErro("Erro...", "Erro...", "Licença Já Instalada!", "Já existe um Equipamento com esta Licença...");
                            return null;
                        }
                        if (msgResposta.Contains("IS2"))
                        {
                            ClassUtils.MsgErro("Erro...", "Erro...", "Licença Já Instalada!", "Já existe um Equipamento com esta Licença...");
                            return null;
                        }
                    }
                }
                if (tipoResposta == "OK")
                {
                    // Reloads hardware first, so the licence file written below pairs the current
                    // machine identifiers with the server-issued fields.
                    GetAllHardware(); // Carrega HardWare para preencher os dados atuais
                    string s = respostaArray[1];
                    // DateTime.Parse uses the current culture, so the server's date text must
                    // match it; a parse failure or fewer than seven fields ends in the catch.
                    DataEmissao = DateTime.Parse(s);
                    string t = respostaArray[2];
                    DataExpiracao = DateTime.Parse(t);
                    Status = int.Parse(respostaArray[3]);
                    Cliente = respostaArray[4];
                    Projeto = respostaArray[5];
                    // The key from field 6 is stored in the registry with the expiry text; the
                    // licence file is created and the success message shown only if that registry
                    // write succeeds.
                    Chave = respostaArray[6];
                    // Grava Data de Expiracao no Registry...
                    if (ClassReg.RegistraDataExpiracao(t, Chave))
                    {
                        // Cria Arquivo de Licença...
                        this.CriaArquivoLicenca();
                        ClassUtils.MsgInfo("Aviso do Sistema!", "Licença [" + Chave + "] Ativada Até " + t);
                    }
                    // The full reply is returned whether or not the registry write succeeded.
                    return respostaDec;
                }
                // COD? replies and any unrecognised type are returned as they are.
                if (tipoResposta == "COD?")
                    return respostaDec;
                return respostaDec;
            }
            catch (Exception erro)
            {
                ClassUtils.MsgErro("Erro...", "Erro...", "Falha ao Tratar Resposta...", erro.Message + erro.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Encodes the UTF-8 bytes of the text; a null input throws and is reported, and the method
        /// returns null.
        /// </summary>
        public string Base64Encode(string plainText)
        {
            try
            {
                var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
                return System.Convert.ToBase64String(plainTextBytes);
            }
            catch (Exception erro)
            {
                ClassUtils.MsgErro("Erro...", "Erro...", "Falha ao Converter para Base64...", erro.Message + erro.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Text that is not valid Base64 raises a FormatException, which is reported, and the
        /// method returns null.
        /// </summary>
        public string Base64Decode(string base64EncodedData)
        {
            try
            {
                var decodedBytes = System.Convert.FromBase64String(base64EncodedData);
                return System.Text.Encoding.UTF8.GetString(decodedBytes);
            }
            catch (Exception erro)
            {
                ClassUtils.MsgErro("Erro...", "Erro...", "Falha ao Converter de Base64...", erro.Message + erro.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Online activation: it records the key and product, reads the hardware and returns the
        /// JSON sent, or null.
        /// </summary>
        public string AtivaLic(string chave, string produto)
        {
            try
            {
                Chave = chave;
                Produto = produto;
                GetAllHardware(); // Carrega HardWare para preencher os dados atuais
                return EnviaDadosParaServidor();
            }
            catch (Exception erro)
            {
                ClassUtils.MsgErro("Erro...", "Erro...", "Falha ao Ativar Online!", erro.Message + erro.StackTrace);
                return null;
            }
        }

        // Método AtivaLicOffLine que chama SalvaDadosParaServidor
        public void AtivaLicOffLine(string chave, string produto)
        {
            // Offline activation follows the same steps as AtivaLic but ends by saving the
            // encrypted payload to a file instead of sending it.
            try
            {
                Chave = chave;
                Produto = produto;
                GetAllHardware(); // Carrega HardWare para preencher os dados atuais
                SalvaDadosParaServidor();
            }
            catch (Exception erro)
            {
                ClassUtils.MsgErro("Erro...", "Erro...", "Falha ao Ativar Offline!", erro.Message + erro.StackTrace);
            }
        }

        /// <summary>
        /// Stores this object, encrypted with AES, as Licenca.lic; File.Create(...).Close() creates
        /// or empties the file first, so if encryption yields nothing the file is left empty.
        /// </summary>
        public void CriaArquivoLicenca()
        {
            try
            {
                string FileLic = Path.Combine(ClassArquivosGlobals.FolderLicenca, "Licenca.lic");
                string json = System.Text.Json.JsonSerializer.Serialize(this);
                File.Create(FileLic).Close();
                // The same ClassGlobals.ChaveLic key must be used in AbreArquivoLicenca, or the
                // file cannot be decrypted.
                ClassChamp c = new ClassChamp(ClassGlobals.ChaveLic);
                string EncJS = c.encriptaAES(json);
                if (string.IsNullOrEmpty(EncJS))
                {
                    ClassUtils.MsgErro("Erro...", "Erro...", "Falha ao Criar Arquivo da Licença!", "");
                    return;
                }
                System.IO.File.WriteAllText(FileLic, EncJS);
            }
            catch (Exception erro)
            {
                ClassUtils.MsgErro("Erro...", "Erro...", "Falha ao Criar Arquivo da Licença!", erro.Message + erro.StackTrace);
            }
        }

        /// <summary>
        /// Returns the decrypted licence JSON, or null when the file is missing, empty or cannot be
        /// read.
        /// </summary>
        private string AbreArquivoLicenca()
        {
            try
            {
                string JS = "";
                string FileLic = Path.Combine(ClassArquivosGlobals.FolderLicenca, "Licenca.lic");
                if (File.Exists(FileLic))
                {
                    JS = System.IO.File.ReadAllText(FileLic);
                    if (!string.IsNullOrEmpty(JS))
                    {
                        ClassChamp c = new ClassChamp(ClassGlobals.ChaveLic);
                        return c.decriptaAES(JS);
                    }
                    return null;
                }
                return null;
            }
            catch (Exception erro)
            {
                ClassUtils.MsgErro("Erro...", "Erro...", "Falha ao Ler Arquivo da Licença!", erro.Message + erro.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Reads the current hardware, loads the stored licence and checks it; it returns the
        /// stored copy, or null when there is no file or a check fails.
        /// </summary>
        public ClassLicenceKey ConfereLicenca()
        {
            GetAllHardware(); // Carrega HardWare para preencher os dados atuais
            // Acts as a fallback: if deserialization fails, licKey stays a blank instance and the
            // checks below run against its default values.
            ClassLicenceKey licKey = new ClassLicenceKey();
            try
            {
                List<string> macIdFile = new List<string>();
                List<string> macIdReal = new List<string>();
                string data = AbreArquivoLicenca();
                if (!string.IsNullOrEmpty(data))
                {
                    try
                    {
                        licKey = System.Text.Json.JsonSerializer.Deserialize<ClassLicenceKey>(data);
                    }
                    catch (Exception erro)
                    {
                        string msg = "Erro de Conversão JSON: " + erro.InnerException?.ToString() + erro.Message + erro.StackTrace;
                        MessageBox.Show(msg);
                    }

                    // SEMPRE SOBREPÕE pelo programa que está executando
                    Produto = ClassUtils.SoftNome();
                    // These fields are copied from the file, so they match by construction in the
                    // loop below, while Produto comes from the running program and must equal the
                    // stored one.
                    Versao = licKey.Versao;
                    Cliente = licKey.Cliente;
                    Projeto = licKey.Projeto;
                    DataEmissao = licKey.DataEmissao;
                    Status = licKey.Status;
                    DadosLicJson = licKey.DadosLicJson; // Carrega os dados JSON

                    // Consulta Registry...
                    string expReg = ClassReg.PegaDataExpiracao();
                    if (!string.IsNullOrEmpty(expReg))
                    {
                        // The registry value has the form expiry|key, and both parts replace the
                        // current values, so they must agree with the file in the comparison loop.
                        var v = expReg.Split('|');
                        DataExpiracao = DateTime.Parse(v[0]);
                        Chave = v[1];
                    }
                    else
                    {
                        ClassUtils.MsgErro("Erro...", "Erro...", "Entrada de Registry da Licença Não Encontrada...", "");
                        Application.Exit();
                    }
                    var macInfo = licKey.GetType().GetProperties();
                    for (int i = 0; i < macInfo.Length; i++)
                    {
                        var mchI = macInfo[i];
                        string r1 = mchI.GetValue(licKey, null)?.ToString();
                        // ProcessorName and DiskName are skipped, and MacAddressId values are
                        // collected for the test below; every other public property, including the
                        // adapter names, ProcessorId, DiskId and SerialSO, must match.
                        if (mchI.Name != "ProcessorName" && mchI.Name != "DiskName")
                        {
                            if (mchI.Name.Contains("MacAddressId"))
                            {
                                macIdFile.Add(r1);
                            }
                            else
                            {
                                foreach (var prop in this.GetType().GetProperties())
                                {
                                    if (mchI.Name == prop.Name)
                                    {
                                        string r2 = prop.GetValue(this, null)?.ToString();
                                        // Values are compared through ToString, so dates are
                                        // compared in current-culture text, and two nulls count as
                                        // equal.
                                        if (r1 == r2)
                                        {
                                            macIdReal.Add(prop.Name + ":" + prop.GetValue(this, null)?.ToString());
                                        }
                                        else
                                        {
                                            ClassUtils.MsgErro("Erro...", "Chave de Acesso Inválida...", "Ativação da Licença Falhou...", $"{r1}{(char)13}{r2}");
                                            return null;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Passes when any stored MAC id equals any of the three current ids, whatever
                    // slot it sits in.
                    var macFound = false;
                    foreach (var m in macIdFile)
                    {
                        if (this.MacAddressId01 == m)
                        {
                            macFound = true;
                            break;
                        }
                        if (this.MacAddressId02 == m)
                        {
                            macFound = true;
                            break;
                        }
                        if (this.MacAddressId03 == m)
                        {
                            macFound = true;
                            break;
                        }
                    }
                    if(macFound == false)
                    {
                        ClassUtils.MsgErro("Erro...", "Chave de Acesso Inválida...", "Mac Address não Confere...", "");
                        Application.Exit();
                    }

                    // The time is read from the web so that changing the local clock does not move
                    // it, except when HojeOnline falls back to the machine clock.
                    DateTime HTime = HojeOnline();

                    // Days are counted between the date parts only: an expiry 25 days ahead gives
                    // 25 and a warning, while 30 or 0 gives no warning.
                    var dTime = DataExpiracao.Date - HTime.Date;
                    if (dTime.Days < 30 && dTime.Days > 0)
                        ClassUtils.MsgErro("Aviso do Sistema!", "Atenção...  Licença Expira em " + dTime.Days + " Days!", "Faltam " + dTime.Days + " Dias!", "Entre em contato com o Suporte Técnico!");

                    // Expiry is compared with the full web time, not just the date, so the licence
                    // lapses at the stored time on the expiry day.
                    if (HTime > DataExpiracao)
                    {
                        ClassUtils.MsgErro("Licença Vencida!", "Aplicativo Bloqueado...", "[" + DataExpiracao.ToString() + "]", "Entre em contato com o Suporte Técnico!");
                        Application.Exit();
                    }
                    if (HTime < DataEmissao)
                    {
                        ClassUtils.MsgErro("Licença Inválida!", "Aplicativo Bloqueado...", "[" + DataExpiracao.ToString() + "]", "Entre em contato com o Suporte Técnico!");
                        Application.Exit();
                    }
                    // Returns the deserialized file copy; the merged, checked values stay on this
                    // instance.
                    return licKey;
                }
                return null;
            }
            catch (Exception erro)
            {
                ClassUtils.MsgErro("Erro...", "Erro...", "Falha ao Confererir Licença!", erro.Message + erro.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Gets the current time from the Date header of an HTTPS response, so the result does not
        /// depend on the local clock unless the request fails.
        /// </summary>
        private DateTime HojeOnline()
        {
            try
            {
                WebRequest wr = WebRequest.Create("https://www.google.com");
                using (var response = wr.GetResponse())
                {
                    // The header uses the fixed English RFC 1123 layout, so the invariant culture
                    // is used, and the text is read as UTC.
                    return DateTime.ParseExact(response.Headers["date"], "ddd, dd MMM yyyy HH:mm:ss 'GMT'", CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.AssumeUniversal);
                }
            }
            catch (WebException)
            {
                // With Status 3 a working connection is required; any other status falls back to
                // the machine's UTC clock, and a parse failure is not caught here, so it reaches
                // ConfereLicenca's handler.
                if(Status == 3)
                {
                    ClassUtils.MsgErro("Erro...", "Produto Bloqueado...", "Sem Acesso a Internet!", "");
                    Application.Exit();
                }
                return DateTime.UtcNow;
            }
        }
    }
}
