/*
 * Handles cookie sign-in and sign-out for pages served as views rather than JSON. A GET renders
 * the login form, passing any ReturnUrl query value to the view. The POST checks credentials
 * through AuthFacade, replaces the current cookie identity with one holding the user id and name,
 * and then redirects the browser. Logout clears the cookie, and Error renders a fresh error model.
 */
using System;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Security.Claims;
using Ninject;
using Ralvario.Quokka.Api.Models;
using Ralvario.Quokka.Facade.Employee;
using Ralvario.Quokka.SimpleTask.Extensions;

using Microsoft.Extensions.Configuration;
using Ralvario.Infrastructure.Common.Utilities;

namespace Ralvario.Quokka.Api.Controllers
{
    /// <summary>
    /// Anonymous access lets callers with no cookie reach the login form. IgnoreApi keeps these
    /// view actions out of the API explorer's output.
    /// </summary>
    [AllowAnonymous]
    [ApiExplorerSettings(IgnoreApi = true)]
    public class AccountController : Controller
    {
        /// <summary>
        /// Resolved from the Ninject kernel on every access, so each use calls Get again. Whether
        /// that returns the same instance depends on the kernel binding.
        /// </summary>
        public AuthFacade AuthFacade => StaticUtility.Kernel.Get<AuthFacade>();

        [HttpGet]
        public ActionResult Login()
        {
            // Both branches render the same view; the only difference is whether ViewBag.ReturnUrl
            // is set for the form to use.
            if (!string.IsNullOrEmpty((string)HttpContext.Request.Query["ReturnUrl"]))
            {
                ViewBag.ReturnUrl = (string)HttpContext.Request.Query["ReturnUrl"];
                return View();
            }
            else
            {
                return View();
            }
        }

        [HttpPost]
        public ActionResult Login(LoginViewModel loginViewModel)
        {
            // ReturnUrl is read from the query string, not from the posted model, so the form must
            // post to a URL that still carries it.
            string returnUrl = (string)HttpContext.Request.Query["ReturnUrl"];
            var resultt = AuthFacade.GatewayLogin(loginViewModel.UserName, loginViewModel.Password);
            if (resultt.isSuccess())
            {
                var userIdentity = new UserIdentity
                {
                    Id = resultt.Data.UserID,
                    UserName = loginViewModel.UserName
                };

                HttpContext.SignOutAsync(CookieAuthenticationDefaults.AuthenticationScheme);
                // The new identity gets two claims: NameIdentifier holds the UserID from the
                // gateway result, and Name holds the user name as submitted.
                var claimsIdentity = new ClaimsIdentity(CookieAuthenticationDefaults.AuthenticationScheme);
                claimsIdentity.AddClaim(new Claim(ClaimTypes.NameIdentifier, userIdentity.Id));
                claimsIdentity.AddClaim(new Claim(ClaimTypes.Name, userIdentity.UserName));
                // The cookie's expiry is fixed at 60 minutes from sign-in.
                HttpContext.SignInAsync(new ClaimsPrincipal(claimsIdentity), new AuthenticationProperties
                {
                    ExpiresUtc = DateTimeOffset.UtcNow.AddMinutes(60)
                });
                
                // Only a non-empty local URL is used. It is JavaScript-encoded and written into a
                // script that sets window.parent's location, so the outer page navigates when the
                // form sits in a frame. Any other value sends the browser to Home/Index.
                if (!string.IsNullOrEmpty(returnUrl) && Url.IsLocalUrl(returnUrl))
                {
                    return new ContentResult()
                    {
                        ContentType = "text/html",
                        Content = string.Format("<script language='javaScript' type='text/javaScript'> window.parent.location.href = '{0}';</script>", JavaScriptEncoder.Default.Encode(returnUrl))
                    };
                }
                else
                {
                    return RedirectToAction("Index", "Home");
                }
            }
            else
            {
                // On failure the gateway message is stored under the key Message and the form is
                // shown again. ViewBag.ReturnUrl is not set on this path.
                ModelState.AddModelError("Message", resultt.Message);
                return View();
            }


        }


        [HttpPost, HttpGet]
        public ActionResult Logout()
        {
            // With no scheme given, SignOutAsync uses the default sign-out scheme. Wait blocks
            // until the cookie is cleared, then the redirect runs.
            HttpContext.SignOutAsync().Wait();
            return RedirectToAction("Index", "Home");
        }

        public ActionResult Error()
        {
            return View(new ErrorViewModel());
        }
    }
}
