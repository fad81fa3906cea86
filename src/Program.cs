/*
 * Fills the placeholders of a text file in place: the single command-line argument is split on '§'
 * into a verbose flag, the file path and the values for {0}, {1} and so on. The file is read
 * whole, run through string.Format and written back over itself, and the process exits with 0 on
 * success or 1 on any caught exception.
 */
namespace NsisStringFormat
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;

    internal class Program
    {
        #region Private Methods

        private static int Main(string[] args)
        {
            StringBuilder log = new StringBuilder();
            string[] argumentos;

            // Example: "Y§setup.txt§1.0§Beta" gives flag Y, path setup.txt, and items "1.0" and
            // "Beta" for {0} and {1}.
            argumentos = args[0].Split('§');

            try
            {
                object[] items = new object[argumentos.Length - 2]; // -2 pois são os dois primeiros que não são necessários
                for (int i = 0; i < argumentos.Length - 2; i++)
                {
                    items[i] = argumentos[i + 2];
                    log.AppendLine(string.Format("argumento [{0}] - valor: {1}", i, argumentos[i + 2]));
                }

                log.AppendLine(string.Format("Realizando leitura do arquivo {0}", argumentos[1]));

                string fileText = File.ReadAllText(argumentos[1]);

                log.AppendLine(string.Format("Formatando arquivo"));

                // Literal braces in the file must be doubled, and an index beyond the supplied
                // values throws FormatException, so the file is left unchanged.
                fileText = string.Format(fileText, items);

                log.AppendLine(string.Format("Escrevendo arquivo"));
                File.WriteAllText(argumentos[1], fileText);

                log.AppendLine(string.Format("Arquivo escrito com sucesso"));
            }
            catch (Exception ex)
            {
                log.AppendLine(string.Format("Ocorreu um erro ao formatar arquivo: Erro {0}", ex));
                // With flag Y in any case, the log is printed, saved beside the executable, and
                // the console waits for a key.
                if (argumentos[0].ToUpper() == "Y")
                {
                    Console.WriteLine(log.ToString());
                    string localArquivoTexto = Assembly.GetExecutingAssembly().Location;
                    localArquivoTexto = Path.Combine(Path.GetDirectoryName(localArquivoTexto), "NsisStringFormatErro.txt");
                    File.WriteAllText(localArquivoTexto, log.ToString());
                    Console.ReadKey();
                }
                return 1;
            }


            if (argumentos[0].ToUpper() == "Y")
            {
                Console.WriteLine(log.ToString());
                Console.ReadKey();
            }


            return 0;
        }
        #endregion Private Methods
    }
}
