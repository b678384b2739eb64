// Copies the dist files index.html uses from node_modules into wwwroot/lib (git-ignored).
// Run by `npm ci` / `npm install` as the postinstall script.
const fs = require('fs'), path = require('path');
const nm = path.join(__dirname, 'node_modules'), lib = path.join(__dirname, 'wwwroot', 'lib');
const fa = '@fortawesome/fontawesome-free/';
const files = {
  'jquery/dist/jquery.min.js': 'jquery/jquery.min.js',
  'bootstrap/dist/css/bootstrap.min.css': 'bootstrap/css/bootstrap.min.css',
  'bootstrap/dist/js/bootstrap.bundle.min.js': 'bootstrap/js/bootstrap.bundle.min.js',
  'select2/dist/css/select2.min.css': 'select2/css/select2.min.css',
  'select2/dist/js/select2.min.js': 'select2/js/select2.min.js',
  'slick-carousel/slick/slick.css': 'slick/slick.css',
  'slick-carousel/slick/slick.min.js': 'slick/slick.min.js',
  'bootstrap-datepicker/dist/css/bootstrap-datepicker.standalone.min.css': 'bootstrap-datepicker/css/bootstrap-datepicker.standalone.min.css',
  'bootstrap-datepicker/dist/js/bootstrap-datepicker.min.js': 'bootstrap-datepicker/js/bootstrap-datepicker.min.js',
  [fa + 'css/all.min.css']: 'fontawesome/css/all.min.css',
  [fa + 'css/v4-shims.min.css']: 'fontawesome/css/v4-shims.min.css'
};
for (const f of fs.readdirSync(path.join(nm, fa, 'webfonts'))) {  // woff2/woff suffice for current browsers
  if (/\.woff2?$/.test(f)) files[fa + 'webfonts/' + f] = 'fontawesome/webfonts/' + f;
}
fs.rmSync(lib, { recursive: true, force: true });
for (const [from, to] of Object.entries(files)) {
  fs.mkdirSync(path.dirname(path.join(lib, to)), { recursive: true });
  fs.copyFileSync(path.join(nm, from), path.join(lib, to));
}
console.log('copy-libs: ' + Object.keys(files).length + ' files copied to wwwroot/lib');
