// The library as the ERP calls it, against the calculator that CALCULADORA_URL names (the stand-in: see README).
using System;
using System.Collections.Generic;
using CaldaVo.CalculadoraIbsCbs;
using DataTransfer.DTO;
using Newtonsoft.Json;

// Runs the library end to end: it builds a sale nature with one general and one item-specific
// parameter, asks GeraTributos for two goods and one service, and prints each result as indented
// JSON. It then changes the base of one result, passes that group to CalculaFechamento, prints the
// mapped form, and ends with a call whose exception is caught and reported.
var naturezaDeVenda = new NaturezaDeOperacaoDTO
{
    ParametrosIbsCbs = new List<ParametroIbsCbsDTO>
    {
        parametro(null, "000", "000001"),
        parametro(1, "200", "200034")
    }
};
// Both goods calls share these amounts; any amount left unset stays 0.
var valores = new ParametrosBaseDeCalculoIbsCbsDTO { valorFornecimento = 1000M, fretePorDentro = 50M, icms = 180M, pis = 16.5M, cofins = 76M };

var arroz = IbsCbsHelper.GeraTributos(valores, "3550308", "SP", 10M, "KG", naturezaDeVenda, new ItemDeEstoqueDTO { Id = 1, CodigoNcm = "10063021" });
mostra("Arroz (parâmetro do item: CST 200, classe 200034)", arroz);

var computador = IbsCbsHelper.GeraTributos(valores, "3550308", "SP", 1M, "UN", naturezaDeVenda, new ItemDeEstoqueDTO { Id = 2, CodigoNcm = "84713012" });
mostra("Computador (parâmetro geral: CST 000, classe 000001)", computador);

var ensino = new ServicoISSDTO
{
    SituacaoTributaria = new SituacaoTributariaDTO { Cst = "200" },
    ClasseTributaria = new ClasseTributariaDTO { Codigo = "200028" },
    ServicoNbs = new ServicoNbsDTO { Codigo = "1.2201.10.00" }
};
mostra("Ensino (NBS 1.2201.10.00: CST 200, classe 200028)", IbsCbsHelper.GeraTributos(new ParametrosBaseDeCalculoIbsCbsDTO { valorFornecimento = 800M, iss = 40M }, "3550308", "SP", ensino));

computador.IbsCbs.IbsCbsRegimeGeral.ValorBcIbsCbs = 900M;
IbsCbsHelper.CalculaFechamento(computador.IbsCbs.IbsCbsRegimeGeral);
mostra("Computador após a base mudar para 900,00", computador);

mostra("Computador no formato da calculadora", new ResultadoCalculoMapper().Map(computador));

try
{
    // Item 3 has no entry of its own, so the only match is the general entry, which pairs CST 000
    // with class 200034; the catch prints the error's message and the program goes on.
    IbsCbsHelper.GeraTributos(valores, "3550308", "SP", 1M, "UN", new NaturezaDeOperacaoDTO { ParametrosIbsCbs = new List<ParametroIbsCbsDTO> { parametro(null, "000", "200034") } }, new ItemDeEstoqueDTO { Id = 3 });
}
catch (Exception erro)
{
    Console.WriteLine($"Classe recusada pela calculadora: {erro.Message}");
}

static ParametroIbsCbsDTO parametro(int? idItemDeEstoque, string cst, string classe)
{
    return new ParametroIbsCbsDTO { IdItemDeEstoque = idItemDeEstoque, SituacaoTributaria = new SituacaoTributariaDTO { Cst = cst }, ClasseTributaria = new ClasseTributariaDTO { Codigo = classe } };
}

static void mostra(string titulo, object resultado)
{
    // Nulls are left out, so optional groups that were never filled do not appear in the printed
    // JSON.
    Console.WriteLine($"{titulo}:\n{JsonConvert.SerializeObject(resultado, Formatting.Indented, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore })}\n");
}
