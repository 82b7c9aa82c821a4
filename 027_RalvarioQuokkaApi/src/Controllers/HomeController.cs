/*
 * Serves the root page, sign-out and error view. It is hidden from API exploration and open to
 * anonymous users. SignOut clears the "Cookies" scheme's authentication cookie, then redirects to
 * the site root.
 */
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Ralvario.Quokka.Api.Models;

namespace Ralvario.Quokka.Api.Controllers;


[ApiExplorerSettings(IgnoreApi = true)]
[AllowAnonymous]
public class HomeController : Controller
{
    public ActionResult Index()
    {
       
        return View();
    }
    public async Task<IActionResult> SignOut()
    {
        // clear authentication cookie
        await HttpContext.SignOutAsync("Cookies");
        // redirect user to Login
        return new RedirectResult("/");
    }
    [AllowAnonymous]
    public ActionResult Error()
    {
        return View(new ErrorViewModel());
    }
}
