// Stand-in for the federal tax calculator's API (Calculadora de Tributos do Consumo), for running and testing
// the library here: it serves only the three calls that the library makes and computes every answer from the request.
using System;
using System.Collections.Generic;
using System.Linq;
using CaldaVo.CalculadoraIbsCbs;
using DataTransfer.DTO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using static CaldaVo.CalculadoraIbsCbs.ResultadoCalculoDTO;
using static CaldaVo.CalculadoraIbsCbs.ResultadoCalculoDTO.ObjetoDTO;
using static CaldaVo.CalculadoraIbsCbs.ResultadoCalculoDTO.ObjetoDTO.IBSCBSDTO;
using static CaldaVo.CalculadoraIbsCbs.ResultadoCalculoDTO.ObjetoDTO.IBSCBSDTO.gIBSCBSDTO;

// Rates of 2026
const decimal pCBS = 0.9M, pIBSUF = 0.1M, pIBSMun = 0M;

// The classes that the stand-in knows, with their reductions of the IBS and of the CBS
var classes = new Dictionary<string, (decimal pRedIBS, decimal pRedCBS)>
{
    ["000001"] = (0M, 0M),
    ["200028"] = (60M, 60M),
    ["200034"] = (60M, 60M),
    ["410999"] = (0M, 0M),
};

var builder = WebApplication.CreateBuilder(args);
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
var app = builder.Build();

app.MapPost("/calculadora/base-calculo/cbs-ibs-mercadorias", (ParametrosBaseDeCalculoIbsCbsDTO p) => p == null
    ? Results.Problem("Os valores da operação são obrigatórios.", statusCode: 400)
    : Results.Ok(new ResultadoBaseDeCalculoDTO
    {
        baseCalculo = p.valorFornecimento + p.ajusteValorOperacao + p.juros + p.multas + p.acrescimos + p.encargos
            + p.descontosCondicionais + p.fretePorDentro + p.outrosTributos + p.impostoSeletivo + p.demaisImportancias
            - p.icms - p.iss - p.pis - p.cofins
    }));

app.MapPost("/calculadora/regime-geral", (ParametrosCalculoDTO p) =>
{
    var objetos = new List<ObjetoDTO>();
    foreach (var item in p.itens)
    {
        if (item.cClassTrib == null || !classes.TryGetValue(item.cClassTrib, out var reducao))
            return Results.Problem($"Classificação tributária {item.cClassTrib} desconhecida.", statusCode: 422);
        if (item.cClassTrib.Substring(0, 3) != item.cst)
            return Results.Problem($"A classificação tributária {item.cClassTrib} não pertence ao CST {item.cst}.", statusCode: 422);
        if (item.nbs != null && !item.nbs.All(char.IsDigit))
            return Results.Problem($"O código NBS {item.nbs} deve conter apenas dígitos.", statusCode: 422);

        var ibsCbs = new IBSCBSDTO { CST = item.cst, cClassTrib = item.cClassTrib };
        if (item.cst != "410")
        {
            var uf = grupo(item.baseCalculo, pIBSUF, reducao.pRedIBS);
            var mun = grupo(item.baseCalculo, pIBSMun, reducao.pRedIBS);
            var cbs = grupo(item.baseCalculo, pCBS, reducao.pRedCBS);
            ibsCbs.gIBSCBS = new gIBSCBSDTO
            {
                vBC = item.baseCalculo,
                gIBSUF = new gIBSUFDTO { pIBSUF = pIBSUF, gRed = uf.gRed, vIBSUF = uf.valor },
                gIBSMun = new gIBSMunDTO { pIBSMun = pIBSMun, gRed = mun.gRed, vIBSMun = mun.valor },
                vIBS = uf.valor + mun.valor,
                gCBS = new gCBSDTO { pCBS = pCBS, gRed = cbs.gRed, vCBS = cbs.valor }
            };
        }
        objetos.Add(new ObjetoDTO { nObj = item.numero, tribCalc = new TribCalcDTO { IBSCBS = ibsCbs } });
    }
    return Results.Ok(new ResultadoCalculoDTO { objetos = objetos });
});

app.MapGet("/calculadora/dados-abertos/classificacoes-tributarias/cbs-ibs/{cst}", (string cst) =>
    classes.Where(c => c.Key.Substring(0, 3) == cst).Select(c => new { cClassTrib = c.Key, c.Value.pRedIBS, c.Value.pRedCBS }));

app.Run();

// A group's reduction and value: the effective rate is the rate less its reduction, the value is vBC x effective rate / 100
static (gRedDTO gRed, decimal valor) grupo(decimal vBC, decimal aliquota, decimal pRed)
{
    var aliquotaEfetiva = aliquota * (1 - pRed / 100M);
    return (pRed == 0 ? null : new gRedDTO { pRedAliq = pRed, pAliqEfet = aliquotaEfetiva }, Math.Round(vBC * aliquotaEfetiva / 100M, 2));
}
